// Stand-in for Photon PUN's small types: PunRPC, PhotonTargets, PhotonPlayer, PhotonMessageInfo, PhotonStream, RoomOptions, TypedLobby, Room, DisconnectCause, IPunObservable, SceneManagerHelper.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;

/// <summary>Marks a method that PhotonView.RPC may call by name.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum DisconnectCause
{
    DisconnectByServerUserLimit, ExceptionOnConnect, DisconnectByServerTimeout, DisconnectByServerLogic,
    Exception, InvalidAuthentication, MaxCcuReached, InvalidRegion, SecurityExceptionOnConnect,
    DisconnectByClientTimeout, InternalReceiveException, AuthenticationTicketExpired
}

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

/// <summary>A player in the room; the only one here is the local client.</summary>
public class PhotonPlayer
{
    public readonly bool isLocal;
    public int ID { get; internal set; }

    internal PhotonPlayer(bool isLocal, int id) { this.isLocal = isLocal; ID = id; }

    public override string ToString() { return "#" + ID.ToString("00"); }
}

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;
    public readonly double timestamp;

    public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
    {
        sender = player;
        this.timestamp = timestamp;
        photonView = view;
    }
}

/// <summary>The values a view writes for its remote copies, read back in the same order.</summary>
public class PhotonStream
{
    readonly bool write;
    readonly List<object> data;
    int next;

    public PhotonStream(bool write, object[] incomingData)
    {
        this.write = write;
        data = incomingData == null ? new List<object>() : new List<object>(incomingData);
    }

    public bool isWriting { get { return write; } }
    public bool isReading { get { return !write; } }
    public int Count { get { return data.Count; } }

    public void SendNext(object obj)
    {
        if (!write) { UnityEngine.Debug.LogError("Error: you cannot write/send to a stream that is in reading mode"); return; }
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        if (write) { UnityEngine.Debug.LogError("Error: you cannot read this stream that you are writing!"); return null; }
        return next < data.Count ? data[next++] : null;
    }
}

public class TypedLobby
{
    public string Name;
    public TypedLobby() { Name = string.Empty; }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby = new string[0];
}

/// <summary>The room the local client is in, as the stand-in server keeps it.</summary>
public class Room
{
    readonly Hashtable properties = new Hashtable();
    internal readonly byte maxPlayers;
    internal readonly string[] lobbyKeys;
    internal int playerCount;
    internal int lastActor;

    internal Room(string name, RoomOptions options)
    {
        this.name = name;
        maxPlayers = options == null ? (byte)0 : options.MaxPlayers;
        lobbyKeys = options == null || options.CustomRoomPropertiesForLobby == null ? new string[0] : (string[])options.CustomRoomPropertiesForLobby.Clone();
        if (options != null && options.CustomRoomProperties != null) Merge(options.CustomRoomProperties);
    }

    public string name { get; private set; }

    public Hashtable CustomProperties { get { return properties; } }

    /// <summary>Merges the given properties (a null value removes the key); the room's clients then get OnPhotonCustomRoomPropertiesChanged.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        if (propertiesToSet == null) return;
        Merge(propertiesToSet);
        PhotonNetwork.RoomPropertiesChanged(this, propertiesToSet);
    }

    void Merge(Hashtable source)
    {
        foreach (KeyValuePair<object, object> kv in source)
        {
            if (!(kv.Key is string)) continue; // custom properties use string keys
            if (kv.Value == null) properties.Remove(kv.Key);
            else properties[kv.Key] = kv.Value;
        }
    }

    /// <summary>Whether a random join with these filters may enter: free places, and every expected value listed in the lobby and equal.</summary>
    internal bool Matches(Hashtable expected, byte expectedMaxPlayers)
    {
        if (maxPlayers != 0 && playerCount >= maxPlayers) return false;
        if (expectedMaxPlayers != 0 && expectedMaxPlayers != maxPlayers) return false;
        if (expected == null) return true;
        foreach (KeyValuePair<object, object> kv in expected)
        {
            if (Array.IndexOf(lobbyKeys, kv.Key as string) < 0) return false;
            if (!Equals(properties[kv.Key], kv.Value)) return false;
        }
        return true;
    }
}

public static class SceneManagerHelper
{
    public static int ActiveSceneBuildIndex { get { return SceneManager.GetActiveScene().buildIndex; } }
}
