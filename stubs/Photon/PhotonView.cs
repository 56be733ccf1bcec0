// Stand-in for Photon PUN's PhotonView: a networked object's id and owner, and RPCs to the [PunRPC] methods on its GameObject.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class PhotonView : UnityEngine.MonoBehaviour
{
    int id;
    internal int ownerId;

    /// <summary>Creator's actor number times 1000 plus a serial; 1..999 are scene views, owned by the room.</summary>
    public int viewID
    {
        get { return id; }
        set { id = value; ownerId = value / 1000; }
    }

    internal bool isSceneView { get { return id / 1000 == 0; } }

    /// <summary>
    /// Returns a player only when the owner is the local client, and null for any other owner id;
    /// PUN instead looks up the room's player with that actor number.
    /// </summary>
    public PhotonPlayer owner
    {
        get
        {
            PhotonPlayer local = PhotonNetwork.player;
            return ownerId > 0 && ownerId == local.ID ? local : null;
        }
    }

    /// <summary>The local client controls views it created, and scene views while it is the master client.</summary>
    public bool isMine
    {
        get { return (ownerId > 0 && ownerId == PhotonNetwork.player.ID) || (isSceneView && PhotonNetwork.isMasterClient); }
    }

    // A view placed in a scene gets its id as the editor would give it.
    void Awake()
    {
        if (id == 0) viewID = PhotonNetwork.AllocateSceneViewID();
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!PhotonNetwork.connected)
        {
            Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
            return;
        }
        if (PhotonNetwork.room == null)
            Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
        if (parameters == null) parameters = new object[0];
        object[] args = (object[])parameters.Clone();

        switch (target)
        {
            case PhotonTargets.All:
            case PhotonTargets.AllBuffered:
                ExecuteRpc(methodName, args);
                break;
            case PhotonTargets.MasterClient:
                // When the local client is not the master client, this RPC is dropped, whereas PUN
                // sends it to whichever player is the master client.
                if (PhotonNetwork.isMasterClient) ExecuteRpc(methodName, args);
                break;
            case PhotonTargets.AllViaServer:
            case PhotonTargets.AllBufferedViaServer:
                // Comes back from the server with the next frame's answers.
                PhotonNetwork.Later(() => { if (this != null) ExecuteRpc(methodName, args); });
                break;
            // Others / OthersBuffered: the local client is the only player, nobody receives them.
        }
    }

    void ExecuteRpc(string methodName, object[] args)
    {
        PhotonMessageInfo info = new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this);
        int receivers = 0;
        foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
        {
            if (mb == null) continue;
            foreach (MethodInfo m in RpcMethods(mb.GetType(), methodName))
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] callArgs = null;
                if (ArgsFit(ps, args, ps.Length)) callArgs = args;
                else if (ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo) && ArgsFit(ps, args, args.Length))
                {
                    callArgs = new object[args.Length + 1];
                    Array.Copy(args, callArgs, args.Length);
                    callArgs[args.Length] = info;
                }
                if (callArgs == null) continue;
                receivers++;
                Invoke(m, mb, callArgs);
            }
        }
        if (receivers == 0)
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) or @PunRPC(JS) property! Args: " + args.Length);
    }

    static bool ArgsFit(ParameterInfo[] ps, object[] args, int count)
    {
        if (args.Length != count || ps.Length < count) return false;
        for (int i = 0; i < count; i++)
        {
            Type t = ps[i].ParameterType;
            if (args[i] == null) { if (t.IsValueType && Nullable.GetUnderlyingType(t) == null) return false; }
            else if (!t.IsInstanceOfType(args[i])) return false;
        }
        return true;
    }

    /// <summary>The [PunRPC] methods of that name, the most derived version of each.</summary>
    static List<MethodInfo> RpcMethods(Type type, string name)
    {
        List<MethodInfo> found = new List<MethodInfo>();
        List<MethodInfo> seenBases = new List<MethodInfo>();
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name != name) continue;
                MethodInfo b = m.GetBaseDefinition();
                if (seenBases.Contains(b)) continue;
                seenBases.Add(b);
                if (m.IsDefined(typeof(PunRPC), true)) found.Add(m);
            }
        }
        return found;
    }

    internal static void Invoke(MethodInfo m, object target, object[] args)
    {
        try { m.Invoke(target, args); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
    }
}
