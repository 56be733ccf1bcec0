// Stand-in for Photon PUN's PhotonNetwork: one player offline against an in-process server; operations answer on the next frame and the callbacks reach the scripts by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
    enum State { Disconnected, Connecting, OnMaster, Joining, Joined, Leaving }

    class Op
    {
        public int tick;
        public double sentAt;
        public Action run;
    }

    const short NoRandomMatchFound = 32760;
    const short GameIdAlreadyExists = 32766;

    static State state;
    static bool autoJoin = true;
    static Room current;
    static readonly List<Room> serverRooms = new List<Room>();
    static readonly List<Op> pending = new List<Op>();
    static readonly List<GameObject> instantiated = new List<GameObject>();
    static readonly PhotonPlayer local = new PhotonPlayer(true, -1);
    static int ticks;
    static double unscaledClock;   // unscaled seconds seen by this stand-in, for round trips
    static double connectedTime;   // unscaled seconds since the connection was made
    static int ping;
    static int lastSceneViewId;
    static int lastPlayerViewSerial;

    static PhotonNetwork()
    {
        Engine.Ticked += OnTick;
        Engine.Resetting += Clear;
    }

    static void Clear()
    {
        state = State.Disconnected;
        autoJoin = true;
        current = null;
        serverRooms.Clear();
        pending.Clear();
        instantiated.Clear();
        local.ID = -1;
        ticks = 0;
        unscaledClock = 0;
        connectedTime = 0;
        ping = 0;
        lastSceneViewId = 0;
        lastPlayerViewSerial = 0;
    }

    // ---------------- state ----------------

    public static bool autoJoinLobby { get { return autoJoin; } set { autoJoin = value; } }

    public static bool connected
    {
        get { return state == State.OnMaster || state == State.Joining || state == State.Joined || state == State.Leaving; }
    }

    public static bool inRoom { get { return state == State.Joined; } }

    public static Room room { get { return current; } }

    public static PhotonPlayer player { get { return local; } }

    /// <summary>Alone in its room, the local client is always the master client there.</summary>
    public static bool isMasterClient { get { return current != null; } }

    /// <summary>Server time: seconds since the connection was made (unscaled).</summary>
    public static double time { get { return connectedTime; } }

    /// <summary>The last measured round trip to the stand-in server, in milliseconds.</summary>
    public static int GetPing() { return ping; }

    // ---------------- operations ----------------

    public static bool ConnectUsingSettings(string gameVersion)
    {
        // gameVersion is ignored; in PUN it keeps players of different versions apart.
        if (state != State.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
            return false;
        }
        state = State.Connecting;
        Later(() =>
        {
            state = State.OnMaster;
            // Starts at zero on each connection, where PUN's time is the server's clock, shared by
            // all clients.
            connectedTime = 0;
            Send("OnConnectedToPhoton");
            EnterMaster();
        });
        return true;
    }

    static void EnterMaster()
    {
        if (autoJoin) Send("OnJoinedLobby");
        else Send("OnConnectedToMaster");
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (state != State.OnMaster)
        {
            Debug.LogError("JoinRandomRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
            return false;
        }
        state = State.Joining;
        Hashtable expected = Copy(expectedCustomRoomProperties);
        Later(() =>
        {
            Room found = serverRooms.Find(r => r.Matches(expected, expectedMaxPlayers));
            if (found == null)
            {
                state = State.OnMaster;
                Send("OnPhotonRandomJoinFailed", new object[] { NoRandomMatchFound, "No match found" });
            }
            else EnterRoom(found, false);
        });
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (state != State.OnMaster)
        {
            Debug.LogError("CreateRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
            return false;
        }
        state = State.Joining;
        RoomOptions options = new RoomOptions();
        if (roomOptions != null)
        {
            options.MaxPlayers = roomOptions.MaxPlayers;
            options.CustomRoomProperties = Copy(roomOptions.CustomRoomProperties);
            options.CustomRoomPropertiesForLobby = roomOptions.CustomRoomPropertiesForLobby;
        }
        Later(() =>
        {
            if (!string.IsNullOrEmpty(roomName) && serverRooms.Exists(r => r.name == roomName))
            {
                state = State.OnMaster;
                Send("OnPhotonCreateRoomFailed", new object[] { GameIdAlreadyExists, "A game with the specified id already exist." });
                return;
            }
            Room created = new Room(string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName, options);
            serverRooms.Add(created);
            EnterRoom(created, true);
        });
        return true;
    }

    static void EnterRoom(Room r, bool created)
    {
        r.playerCount++;
        local.ID = ++r.lastActor;
        current = r;
        state = State.Joined;
        if (created) Send("OnCreatedRoom");
        Send("OnJoinedRoom");
    }

    public static bool LeaveRoom()
    {
        if (state != State.Joined)
        {
            Debug.LogWarning("PhotonNetwork.LeaveRoom() called while not in a room. Current state: " + state);
            return false;
        }
        state = State.Leaving;
        Later(() =>
        {
            // Everything instantiated over the network goes with the room.
            foreach (GameObject go in instantiated) if (go != null) UnityEngine.Object.Destroy(go);
            instantiated.Clear();
            current.playerCount--;
            if (current.playerCount <= 0) serverRooms.Remove(current);
            current = null;
            local.ID = -1;
            state = State.OnMaster;
            Send("OnLeftRoom");
            EnterMaster();
        });
        return true;
    }

    // ---------------- instantiation ----------------

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (!connected || current == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current state: " + state);
            return null;
        }
        return Spawn(prefabName, position, rotation, false);
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (!connected || current == null)
        {
            Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client should be in a room. Current state: " + state);
            return null;
        }
        if (!isMasterClient)
        {
            Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
            return null;
        }
        // group and data are ignored; PUN uses group for interest groups and hands data to the
        // PhotonView as instantiationData.
        return Spawn(prefabName, position, rotation, true);
    }

    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, bool sceneObject)
    {
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
            return null;
        }
        PhotonView[] prefabViews = prefab.GetComponentsInChildren<PhotonView>(true);
        if (prefabViews.Length == 0)
        {
            Debug.LogError("PhotonNetwork.Instantiate() can only instantiate objects with a PhotonView component. This prefab does not have one: " + prefabName);
            return null;
        }

        // The ids are put on the prefab while it is cloned, so the clone's Awake already sees them.
        int[] ids = new int[prefabViews.Length];
        int[] old = new int[prefabViews.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            ids[i] = sceneObject ? AllocateSceneViewID() : local.ID * 1000 + (++lastPlayerViewSerial);
            old[i] = prefabViews[i].viewID;
            prefabViews[i].viewID = ids[i];
        }
        GameObject clone;
        try { clone = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation); }
        finally { for (int i = 0; i < prefabViews.Length; i++) prefabViews[i].viewID = old[i]; }

        PhotonView[] views = clone.GetComponentsInChildren<PhotonView>(true);
        for (int i = 0; i < views.Length; i++)
            views[i].viewID = i < ids.Length ? ids[i] : (sceneObject ? AllocateSceneViewID() : local.ID * 1000 + (++lastPlayerViewSerial));
        instantiated.Add(clone);

        PhotonMessageInfo info = new PhotonMessageInfo(local, time, views[0]);
        foreach (UnityEngine.MonoBehaviour mb in clone.GetComponents<UnityEngine.MonoBehaviour>())
            Call(mb, "OnPhotonInstantiate", new object[] { info });
        return clone;
    }

    internal static int AllocateSceneViewID() { return ++lastSceneViewId; }

    // ---------------- the server side ----------------

    internal static void RoomPropertiesChanged(Room r, Hashtable changed)
    {
        Hashtable copy = Copy(changed);
        Later(() => { if (current == r) Send("OnPhotonCustomRoomPropertiesChanged", copy); });
    }

    /// <summary>Queues an answer of the stand-in server; it arrives in the next frame.</summary>
    internal static void Later(Action run)
    {
        pending.Add(new Op { tick = ticks, sentAt = unscaledClock, run = run });
    }

    static void OnTick()
    {
        double dt = Time.unscaledDeltaTime;
        unscaledClock += dt;
        if (connected) connectedTime += dt;
        try
        {
            while (true)
            {
                Op op = pending.Find(o => o.tick < ticks);
                if (op == null) break;
                pending.Remove(op);
                // The round trip is the unscaled time from queuing to running, so about one frame;
                // PUN measures it against the real server.
                ping = (int)Math.Round((unscaledClock - op.sentAt) * 1000.0);
                try { op.run(); }
                catch (Exception ex) { Engine.ReportException(ex); }
            }
        }
        finally { ticks++; }
    }

    /// <summary>Sends a PUN callback by name to every MonoBehaviour of the active objects that has it, with its argument or, as it declares, without.</summary>
    static void Send(string methodName, params object[] args)
    {
        foreach (UnityEngine.MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
        {
            if (mb == null) continue;
            try { Call(mb, methodName, args); }
            catch (Exception ex) { Engine.ReportException(ex); }
        }
    }

    static void Call(UnityEngine.MonoBehaviour mb, string methodName, object[] args)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name != methodName) continue;
                int n = m.GetParameters().Length;
                if (n == 0) { PhotonView.Invoke(m, mb, new object[0]); return; }
                if (n == 1 && args.Length > 0)
                {
                    // One parameter takes the single argument, or all of them as object[] (like OnPhotonRandomJoinFailed(object[] codeAndMsg)).
                    object arg = args.Length == 1 ? args[0] : args;
                    Type pt = m.GetParameters()[0].ParameterType;
                    if (arg == null || pt.IsInstanceOfType(arg)) { PhotonView.Invoke(m, mb, new object[] { arg }); return; }
                }
            }
        }
    }

    static Hashtable Copy(Hashtable source)
    {
        if (source == null) return null;
        Hashtable copy = new Hashtable();
        foreach (KeyValuePair<object, object> kv in source) copy[kv.Key] = kv.Value;
        return copy;
    }
}
