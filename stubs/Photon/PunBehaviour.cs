// Stand-in for Photon PUN's script bases Photon.MonoBehaviour and Photon.PunBehaviour.
namespace Photon
{
    /// <summary>A MonoBehaviour that reaches the PhotonView on its GameObject.</summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }

    /// <summary>The callbacks PUN sends by name, as overridable methods.</summary>
    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnCreatedRoom() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient) { }
        public virtual void OnDisconnectedFromPhoton() { }
    }
}
