using UnityEngine;
using System.Collections;
using Photon;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;


/// <summary>
/// Joins a random Photon room of up to five players on connect or lobby join, and creates one when
/// none matches.
/// </summary>
public class ArenaManager : Photon.MonoBehaviour
{
   
    private const string TimeToStartProp = "timeStartProp";
    
    private const int _maxPlayer = 5;
    public bool AutoConnect = true;
    public byte Version = 1;
    private bool ConnectInUpdate = true;
    public virtual void Start()
    {

        PhotonNetwork.autoJoinLobby = true;
        if (!PhotonNetwork.connected)
        {
            // The version string is the byte Version plus the active scene build index, so clients
            // on different scenes or versions are kept apart.
            PhotonNetwork.ConnectUsingSettings(this.Version + "." + SceneManagerHelper.ActiveSceneBuildIndex);


        }
        else
        {
            // The filter only matches rooms that expose "TimeOut" = 0 to the lobby, which rooms
            // created here always do.
            Hashtable hashtable = new Hashtable();
            hashtable["TimeOut"] = 0;
           
            PhotonNetwork.JoinRandomRoom(hashtable, _maxPlayer);

        }

    }
    /// <summary>
    /// Leaving on disable means the room is left whenever this component or its object is turned
    /// off, not only on scene exit.
    /// </summary>
    void OnDisable()
    {
        PhotonNetwork.LeaveRoom();
    }

    public virtual void OnConnectedToMaster()
    {
        Debug.Log("OnConnectedToMaster() was called by PUN. Now this client is connected and could join a room. Calling: PhotonNetwork.JoinRandomRoom();");

        Hashtable hashtable = new Hashtable();
        hashtable["TimeOut"] = 0;
       
        PhotonNetwork.JoinRandomRoom(hashtable, _maxPlayer);
        
    }
    public virtual void OnJoinedLobby()
    {
      

        Debug.Log("OnJoinedLobby(). This client is connected and does get a room-list, which gets stored as PhotonNetwork.GetRoomList(). This script now calls: PhotonNetwork.JoinRandomRoom();");

        Hashtable hashtable = new Hashtable();
        hashtable["TimeOut"] = 0;
      
        PhotonNetwork.JoinRandomRoom(hashtable, _maxPlayer);
    }
    public virtual void OnPhotonRandomJoinFailed()
    {

        Debug.Log("OnPhotonRandomJoinFailed() was called by PUN. No random room available, so we create one. Calling: PhotonNetwork.CreateRoom(null, new RoomOptions() {maxPlayers = 4}, null);");

        // The room must list "TimeOut" in CustomRoomPropertiesForLobby, or the random-join filter
        // could never match it.
        RoomOptions roomOptions = new RoomOptions();

        Hashtable hashtable = new Hashtable();
        hashtable["TimeOut"] = 0;
        roomOptions.CustomRoomProperties = hashtable;
        roomOptions.CustomRoomPropertiesForLobby = new string[1] { "TimeOut" };
        // Keep equal to the expected player count passed to JoinRandomRoom, or joining and
        // creating disagree on room size.
        roomOptions.MaxPlayers = _maxPlayer;
        PhotonNetwork.CreateRoom(null, roomOptions, null);
    }
    public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        Debug.LogError("Cause: " + cause);
    }
    public void OnJoinedRoom()
    {
        Debug.Log("Ngoai");
        if (photonView.isMine)
        {
            Debug.Log("Trong");
        }
    }
}
