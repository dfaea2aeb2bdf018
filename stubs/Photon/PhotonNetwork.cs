// Stand-in for Photon PUN classic: the game server is not rebuilt. An in-process server with this one client:
// connecting, regions, rooms in the process, callbacks sent by name, network instantiation and RPCs run locally.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object> { }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour { }
}

public enum CloudRegionCode { asia, au, cae, eu, @in, jp, kr, sa, us, usw, none }
public enum DisconnectCause { DisconnectByServerUserLimit, ExceptionOnConnect, MaxCcuReached }
public enum MatchmakingMode : byte { FillRoom, SerialMatching, RandomMatching }
public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public class PunRPC : Attribute { }
public class TypedLobby { }

public class RoomOptions
{
    public byte MaxPlayers;
    public bool IsVisible = true;
    public bool IsOpen = true;
    [Obsolete("Use MaxPlayers")]
    public byte maxPlayers { get { return MaxPlayers; } set { MaxPlayers = value; } }
}

public class RoomInfo
{
    public string Name;
    public byte MaxPlayers;
    public bool IsVisible = true;
    public bool IsOpen = true;
    public int PlayerCount;
}

public class Room : RoomInfo { }

public class PhotonPlayer
{
    public int ID { get; internal set; }
    public PunTeams.Team team;
    public PhotonPlayer(int id) { ID = id; }
}

public class PunTeams : MonoBehaviour
{
    public enum Team : byte { none, red, blue }
}

public static class TeamExtensions
{
    public static void SetTeam(this PhotonPlayer player, PunTeams.Team team) { player.team = team; }
}

public static class GameObjectExtensions
{
    public static bool GetActive(this GameObject target) { return target.activeInHierarchy; }
}

public class NetworkingPeer
{
    public CloudRegionCode CloudRegion { get; protected internal set; } = CloudRegionCode.none;
}

public class ServerSettings : ScriptableObject
{
    public CloudRegionCode PreferredRegion;
    public bool BestRegion;
    public string AppID;
    public void UseCloud(string cloudAppid) { AppID = cloudAppid; BestRegion = false; }
    public void UseCloudBestRegion(string cloudAppid) { AppID = cloudAppid; BestRegion = true; }
}

public class SceneManagerHelper
{
    public static int ActiveSceneBuildIndex { get { return UnityEngine.SceneManagement.SceneManager.activeSceneIndex; } }
}

public static class PhotonNetwork
{
    public static NetworkingPeer networkingPeer = new NetworkingPeer();
    public static ServerSettings PhotonServerSettings = new ServerSettings();
    /// The rooms of the in-process server.
    public static readonly List<Room> Rooms = new List<Room>();
    static int lastViewId;
    static readonly List<GameObject> spawned = new List<GameObject>();

    public static bool autoCleanUpPlayerObjects { get; set; }
    public static bool autoJoinLobby { get; set; }
    public static bool connected { get; private set; }
    public static bool connecting { get; private set; }
    public static bool offlineMode { get; set; }
    public static bool isMasterClient { get { return room != null; } }
    public static PhotonPlayer player { get; } = new PhotonPlayer(1);
    public static Room room { get; private set; }
    /// <summary>
    /// Unlike PUN, whose time is the server's synchronised clock, this stub returns the local
    /// Time.time.
    /// </summary>
    public static double time { get { return UnityEngine.Time.time; } }

    static void Callback(string name, params object[] args) { EngineLoop.Later(() => EngineLoop.SendToAll(name, args)); }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        connecting = true;
        EngineLoop.Later(() =>
        {
            if (!connecting) return;
            connecting = false;
            connected = true;
            CloudRegionCode region = PhotonServerSettings.PreferredRegion;
            // No regions are pinged: the stub takes the saved PUNCloudBestRegion preference, or
            // the first region code, asia, when that preference is missing or unreadable.
            if (PhotonServerSettings.BestRegion && !Enum.TryParse(PlayerPrefs.GetString("PUNCloudBestRegion", ""), out region))
                region = (CloudRegionCode)0;
            networkingPeer.CloudRegion = region;
            EngineLoop.SendToAll("OnConnectedToMaster");
        });
        return true;
    }

    public static void Disconnect()
    {
        // Unlike PUN, which calls OnDisconnectedFromPhoton after a disconnect, this stub sends no
        // callback.
        Leave();
        connecting = false;
        connected = false;
    }

    static void Leave()
    {
        if (room == null) return;
        foreach (GameObject g in spawned) UnityEngine.Object.Destroy(g);
        spawned.Clear();
        room.PlayerCount--;
        if (room.PlayerCount <= 0) Rooms.Remove(room);
        room = null;
    }

    static bool Join(Room r)
    {
        if (!connected || r.PlayerCount >= r.MaxPlayers && r.MaxPlayers > 0 || !r.IsOpen) return false;
        Leave();
        r.PlayerCount++;
        room = r;
        // Only OnJoinedRoom is sent, even for a room just created; PUN sends OnCreatedRoom first
        // in that case.
        Callback("OnJoinedRoom");
        return true;
    }

    static Room Create(string roomName, RoomOptions o)
    {
        Room r = new Room { Name = roomName ?? Guid.NewGuid().ToString(), MaxPlayers = o == null ? (byte)0 : o.MaxPlayers, IsVisible = o == null || o.IsVisible, IsOpen = o == null || o.IsOpen };
        Rooms.Add(r);
        return r;
    }

    public static bool JoinRandomRoom() { return JoinRandomRoom(null, 0, MatchmakingMode.FillRoom, null, null); }

    public static bool JoinRandomRoom(ExitGames.Client.Photon.Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
    {
        foreach (Room r in Rooms.ToArray())
            if (r.IsVisible && (expectedMaxPlayers == 0 || r.MaxPlayers == expectedMaxPlayers) && Join(r)) return true;
        Callback("OnPhotonRandomJoinFailed");
        return false;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (roomName != null && Rooms.Exists(r => r.Name == roomName)) { Callback("OnPhotonCreateRoomFailed"); return false; }
        return Join(Create(roomName, roomOptions));
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        Room r = Rooms.Find(x => x.Name == roomName) ?? Create(roomName, roomOptions);
        if (Join(r)) return true;
        Callback("OnPhotonJoinRoomFailed");
        return false;
    }

    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, object[] data, int owner)
    {
        GameObject go = Resources.Load(prefabName) is GameObject prefab ? EngineLoop.Build(prefab) : null;
        if (go == null) return null;
        PhotonView pv = go.GetComponent<PhotonView>();
        if (pv != null) { pv.viewID = ++lastViewId; pv.ownerId = owner; pv.instantiationData = data; }
        go.transform.position = position;
        go.transform.rotation = rotation;
        spawned.Add(go);
        go.SetActive(true);
        return go;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        // Unlike PUN, which logs an error and returns null outside a room, this stub spawns even
        // when not in a room.
        return Spawn(prefabName, position, rotation, data, player.ID);
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        // PUN lets only the master client create scene objects and returns null otherwise; this
        // stub has no such check.
        return Spawn(prefabName, position, rotation, data, 0);
    }

    public static void Destroy(GameObject targetGo) { UnityEngine.Object.Destroy(targetGo); }

    /// Back to a new process's state (tests).
    public static void Reset()
    {
        room = null; connected = false; connecting = false; Rooms.Clear();
        networkingPeer = new NetworkingPeer(); PhotonServerSettings = new ServerSettings();
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    public int ownerId;
    public object[] instantiationData { get; set; }
    public bool isMine { get { return ownerId == PhotonNetwork.player.ID || ownerId == 0 && PhotonNetwork.isMasterClient; } }

    public void TransferOwnership(int newOwnerId) { ownerId = newOwnerId; }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
        foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                // A method that is missing or lacks [PunRPC] is skipped silently here, while PUN
                // logs an error when no matching RPC method is found.
                if (m.Name != methodName || m.GetCustomAttribute<PunRPC>() == null) continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 1 && ps[0].ParameterType == typeof(object[]) ? new object[] { parameters } : parameters;
                try { m.Invoke(mb, args); }
                catch (TargetInvocationException e) { EngineLoop.Report(e.InnerException); }
                catch (Exception e) { EngineLoop.Report(e); }
            }
        }
    }
}
