/*
 * Drives the Photon connection from launch to joining a room. Update retries ServerSelect every
 * half second until a room is joined, and after a drop it reloads scene 0. ServerSelect chooses
 * the app id and region from a saved index and connects. The Photon callbacks then route the
 * player: OnConnectedToMaster creates a room, joins a saved channel or joins at random, the
 * failure callbacks retry, and OnJoinedRoom records the region and opens the nickname setup or the
 * menu. The fields ran, speed, count, ranroomcreate, conntime and m carry state between these
 * callbacks.
 */
using System;
using UnityEngine;
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;

public class ServerManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start so other scripts can reach this instance through ServerManager.SM.
    /// </summary>
    public static ServerManager SM;

    /// <summary>
    /// Joined with the active scene build index to form the game version string, e.g. Version 1 in
    /// scene 0 gives "1.0"; Photon keeps clients with different version strings apart.
    /// </summary>
    public byte Version = 1;

    /// <summary>
    /// True only after OnJoinedRoom, and cleared by ServerSelect and OnJoinChannel; Update uses it
    /// to tell a first connect from a lost one.
    /// </summary>
    public bool Connected;

    /// <summary>
    /// Enables Update's retry loop. ServerSelect and GameQuit clear it, and ConninUpdate or
    /// OnJoinedRoom set it again.
    /// </summary>
    public bool ConnectInUpdate = true;
    /// <summary>
    /// Handed to UseCloud or UseCloudBestRegion. The China value replaces it for a Chinese system
    /// language or a level above 1500.
    /// </summary>
    string ConnectCode = "YOUR_PHOTON_APP_ID";
    string ConnectCodeChina = "YOUR_PHOTON_APP_ID_CHINA";

    private bool offline;

    /// <summary>
    /// One timer shared by both branches of Update, reset to 0 whenever a branch fires.
    /// </summary>
    float conntime;

    /// <summary>
    /// OnJoinChannel sets this five minutes ahead, and OnConnectedToMaster follows the saved
    /// channel only while the current time has not passed it; Start sets it to the launch time, so
    /// a fresh launch joins at random.
    /// </summary>
    public DateTime m;

    /// <summary>
    /// Records whether a random join is already under way; OnPhotonJoinRoomFailed uses it to retry
    /// only once.
    /// </summary>
    bool speed = false;

    /// <summary>
    /// Set after a failed room join so that later random joins use SerialMatching; OnJoinedRoom
    /// clears it.
    /// </summary>
    bool ran = false;

    /// <summary>
    /// Set after more than seven room-join failures; the next OnConnectedToMaster then creates a
    /// room instead of joining one.
    /// </summary>
    bool ranroomcreate = false;

    /// <summary>
    /// Counts room-join failures; it is reset on a successful join or when ranroomcreate is set.
    /// </summary>
    int count = 0;
    /// <summary>
    /// Records the start time in m, keeps the screen awake, and for a Korean system language saves
    /// "kr" under PUNCloudBestRegion.
    /// </summary>
    void Start()
    {
        m = DateTime.Now;
        SM = this;
        PhotonNetwork.autoJoinLobby = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if(PhotonNetwork.room == null)
        {
            PhotonNetwork.autoCleanUpPlayerObjects = true;
        }

        if(Application.systemLanguage == SystemLanguage.Korean)
        {
            PlayerPrefs.SetString("PUNCloudBestRegion", "kr");
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// ConnectInUpdate is cleared before disconnecting, so Update does not start a new connection
    /// while the app is closing.
    /// </summary>
    public void GameQuit()
    {
        ConnectInUpdate = false;
        if(PhotonNetwork.connected || PhotonNetwork.connecting)
        {
            PhotonNetwork.Disconnect();
        }

        Application.Quit();
    }

    public virtual void Update()
    {
        // Not connected and no room joined yet: reconnect every 0.5 seconds with the saved server
        // index, which defaults to 0.
        if (ConnectInUpdate && !PhotonNetwork.connected & !Connected)
        {
            if (conntime > 0.5f)
            {
                conntime = 0;
                ServerSelect(PlayerPrefs.GetInt("ServerSelect", 0));
            }
            else
            {
                conntime += Time.deltaTime;
            }
        }
        else if (Connected && !PhotonNetwork.connected)
        {
            
            // A room was joined but the connection is gone: after about a second, reload scene 0
            // to start over.
            if (conntime > 1f)
            {
                conntime = 0;
                SceneManager.LoadScene(0);
            }
            else
            {
                conntime += Time.deltaTime;
            }
        }

        
    }

    /// <summary>
    /// Setting 1 passes Update's 0.5 threshold on the next frame, but the 1-second reload still
    /// needs one more frame of added time.
    /// </summary>
    public void conntimeim()
    {
        conntime = 1;
    }

    /// <summary>
    /// Invoked 15 seconds after ServerSelect; it restarts the retry loop only if no room has been
    /// joined by then, so a stalled attempt is tried again.
    /// </summary>
    void ConninUpdate()
    {
        if (!Connected)
        {
            ConnectInUpdate = true;
        }
    }

    /// <summary>
    /// Index 0 uses the best cloud region, and 1 to 10 each fix one region and language label, e.g.
    /// 2 gives eu and "Server2". Any other index keeps the current settings and the label " ". The
    /// chosen index is saved so Update retries with it.
    /// </summary>
    public void ServerSelect(int i)
    {
        string ms = ConnectCode;
        if(Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            ms = ConnectCodeChina;
        }

        // Levels above 1500 also use the China code, whatever the system language.
        if(GameManager.GM.getLevel() > 1500)
        {
            ms = ConnectCodeChina;
        }

        ViewManager.VM.inLogin();
        ViewManager.VM.Loading.SetActive(true);
        ViewManager.VM.Alert.addDontVisibleText(LangManager.LM.getLang("serverconnect"), 1);

        // Pauses the retry loop while this attempt runs; the Invoke call restores it after 15
        // seconds.
        ConnectInUpdate = false;
        Connected = false;
        Invoke("ConninUpdate", 15);
        PlayerPrefs.SetInt("ServerSelect", i);
        PlayerPrefs.Save();
        // Drops any current or pending connection before the new settings are applied.
        if (PhotonNetwork.connected || PhotonNetwork.connecting)
        {
            PhotonNetwork.Disconnect();
        }

        string servername = " ";
        if (i == 0)
        {
            ServerSettings ss = PhotonNetwork.PhotonServerSettings;
            ss.UseCloudBestRegion(ms);
            PhotonNetwork.PhotonServerSettings = ss;
            servername = LangManager.LM.getLang("Server0");
        }
        else if(i == 1)
        {
            ServerSettings ss = PhotonNetwork.PhotonServerSettings;
            ss.UseCloud(ms);
            ss.PreferredRegion = CloudRegionCode.us;
            PhotonNetwork.PhotonServerSettings = ss;
            servername = LangManager.LM.getLang("Server1");
        }
        else if (i == 2)
        {
            ServerSettings ss = PhotonNetwork.PhotonServerSettings;
            ss.UseCloud(ms);
            ss.PreferredRegion = CloudRegionCode.eu;
            PhotonNetwork.PhotonServerSettings = ss;
            servername = LangManager.LM.getLang("Server2");
        }
        else if (i == 3)
        {
            ServerSettings ss = PhotonNetwork.PhotonServerSettings;
            ss.UseCloud(ms);
            ss.PreferredRegion = CloudRegionCode.jp;
            PhotonNetwork.PhotonServerSettings = ss;
            servername = LangManager.LM.getLang("Server3");
        }
        else if (i == 4)
        {
            ServerSettings ss = PhotonNetwork.PhotonServerSettings;
            ss.UseCloud(ms);
            ss.PreferredRegion = CloudRegionCode.asia;
            PhotonNetwork.PhotonServerSettings = ss;
            servername = LangManager.LM.getLang("Server4");
        }
        else if (i == 5)
        {
            ServerSettings ss = PhotonNetwork.PhotonServerSettings;
            ss.UseCloud(ms);
            ss.PreferredRegion = CloudRegionCode.au;
            PhotonNetwork.PhotonServerSettings = ss;
            servername = LangManager.LM.getLang("Server5");
        }
        else if (i == 6)
        {
            ServerSettings ss = PhotonNetwork.PhotonServerSettings;
            ss.UseCloud(ms);
            ss.PreferredRegion = CloudRegionCode.cae;
            PhotonNetwork.PhotonServerSettings = ss;
            servername = LangManager.LM.getLang("Server6");
        }
        else if (i == 7)
        {
            ServerSettings ss = PhotonNetwork.PhotonServerSettings;
            ss.UseCloud(ms);
            ss.PreferredRegion = CloudRegionCode.sa;
            PhotonNetwork.PhotonServerSettings = ss;
            servername = LangManager.LM.getLang("Server7");
        }
        else if (i == 8)
        {
            ServerSettings ss = PhotonNetwork.PhotonServerSettings;
            ss.UseCloud(ms);
            ss.PreferredRegion = CloudRegionCode.usw;
            PhotonNetwork.PhotonServerSettings = ss;
            servername = LangManager.LM.getLang("Server8");
        }
        else if (i == 9)
        {
            ServerSettings ss = PhotonNetwork.PhotonServerSettings;
            ss.UseCloud(ms);
            ss.PreferredRegion = CloudRegionCode.kr;
            PhotonNetwork.PhotonServerSettings = ss;
            servername = LangManager.LM.getLang("Server9");
        }
        else if (i == 10)
        {
            ServerSettings ss = PhotonNetwork.PhotonServerSettings;
            ss.UseCloud(ms);
            ss.PreferredRegion = CloudRegionCode.@in;
            PhotonNetwork.PhotonServerSettings = ss;
            servername = LangManager.LM.getLang("Server10");
        }
        GameManager.GM.Servername = servername;
        // Starts the connection; OnConnectedToMaster or OnFailedToConnectToPhoton follows.
        PhotonNetwork.ConnectUsingSettings(Version + "." + SceneManagerHelper.ActiveSceneBuildIndex);
    }

    /// <summary>
    /// Hides the "connecting" alert, then picks one of three paths: a forced new room, the saved
    /// channel, or a random room.
    /// </summary>
    public virtual void OnConnectedToMaster()
    {
        ViewManager.VM.Alert.DisAlret();

        // A null name lets the server pick the room name; rooms hold up to 30 players.
        if (ranroomcreate)
        {
            ranroomcreate = false;
            count = 0;
            RoomOptions ro = new RoomOptions();
            ro.maxPlayers = 30;
            PhotonNetwork.CreateRoom(null, ro, null);
        }
        else
        {
            // gap is negative only while m lies ahead; e.g. if OnJoinChannel ran 3 seconds ago,
            // gap is about -297 seconds and the channel path runs.
            TimeSpan gap = DateTime.Now - m;

            if (gap.TotalMilliseconds <= 0)
            {
                ViewManager.VM.Alert.DisAlret();
                if(PlayerPrefs.GetString("Channel", "none").Equals("none"))
                {
                    if(ran)
                    {
                        PhotonNetwork.JoinRandomRoom(null, 0, MatchmakingMode.SerialMatching, null, null);
                    }
                    else
                    {
                        PhotonNetwork.JoinRandomRoom();
                    }
                    speed = true;
                }
                else
                {
                    if (PlayerPrefs.GetInt("Channelvis", 0) == 1)
                    {
                        // OnJoinChannel runs while the Channel pref is still set, so it takes its
                        // JoinOrCreateRoom branch; clearing the pref first would make it
                        // disconnect again.
                        OnJoinChannel(PlayerPrefs.GetString("Channel", "none"), true);
                    }
                    else
                    {
                        OnJoinChannel(PlayerPrefs.GetString("Channel", "none"), false);
                    }
                    ViewManager.VM.Alert.addText(PlayerPrefs.GetString("Channel", "none") + LangManager.LM.getLang("room") + " " + LangManager.LM.getLang("connecting"), 3);
                    // The saved channel is used once, then forgotten.
                    PlayerPrefs.SetString("Channel", "none");
                    PlayerPrefs.Save();
                    speed = false;
                }
            }
            else
            {
                // The five-minute window has passed, so any saved channel is discarded and a
                // random join is made.
                if(ran)
                {
                    PhotonNetwork.JoinRandomRoom(null, 0, MatchmakingMode.SerialMatching, null, null);
                }
                else
                {
                    PhotonNetwork.JoinRandomRoom();

                }
                speed = true;
                PlayerPrefs.SetString("Channel", "none");
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Makes the same random-join choice as the other paths, using SerialMatching once ran is set.
    /// </summary>
    public virtual void OnJoinedLobby()
    {
        if (ran)
        {
            PhotonNetwork.JoinRandomRoom(null, 0, MatchmakingMode.SerialMatching, null, null);
        }
        else
        {
            PhotonNetwork.JoinRandomRoom();
        }
    }

    /// <summary>
    /// Maps the connected cloud region back to its index 1 to 10, or 0 for any other region, so the
    /// reconnect made by OnJoinChannel targets the same region.
    /// </summary>
    void getRegion()
    {
        if(PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.us)
        {
            PlayerPrefs.SetInt("ServerSelect", 1);
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.eu)
        {
            PlayerPrefs.SetInt("ServerSelect", 2);
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.jp)
        {
            PlayerPrefs.SetInt("ServerSelect", 3);
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.asia)
        {
            PlayerPrefs.SetInt("ServerSelect", 4);
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.au)
        {
            PlayerPrefs.SetInt("ServerSelect", 5);
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.cae)
        {
            PlayerPrefs.SetInt("ServerSelect", 6);
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.sa)
        {
            PlayerPrefs.SetInt("ServerSelect", 7);
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.usw)
        {
            PlayerPrefs.SetInt("ServerSelect", 8);
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.kr)
        {
            PlayerPrefs.SetInt("ServerSelect", 9);
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.@in)
        {
            PlayerPrefs.SetInt("ServerSelect", 10);
        }
        else
        {
            PlayerPrefs.SetInt("ServerSelect", 0);
        }
    }

    /// <summary>
    /// Works in two phases. The first call, with no channel saved, checks and saves the name and
    /// visibility, pins the region, opens the five-minute window and disconnects; Update then
    /// reconnects, and OnConnectedToMaster calls this again to reach the second branch.
    /// </summary>
    public void OnJoinChannel(string name, bool vis)
    {
        if(PlayerPrefs.GetString("Channel", "none").Equals("none"))
        {
            // An empty name or one containing "[" only shows a message and changes nothing.
            if (name.Length > 0)
            {
                if (name.Contains("["))
                {
                    ViewManager.VM.Alert.addText(LangManager.LM.getLang("nickx"), 4);
                }
                else
                {
                    PlayerPrefs.SetString("Channel", name);
                    int i = 0;
                    if (vis)
                    {
                        i = 1;
                    }
                    else
                    {
                        i = 0;
                    }
                    PlayerPrefs.SetInt("Channelvis", i);
                    PlayerPrefs.Save();

                    getRegion();

                    Connected = false;
                    // Opens the five-minute window that OnConnectedToMaster checks through m.
                    SM.m = DateTime.Now.AddMinutes(5);
                    PhotonNetwork.Disconnect();
                }

            }
            else
            {
                ViewManager.VM.Alert.addText(LangManager.LM.getLang("room3"), 4);
            }
        }
        else
        {
            // Second phase: join the named room, or create it with 30 slots and the chosen
            // visibility.
            RoomOptions ro = new RoomOptions();
            ro.maxPlayers = 30;
            ro.IsVisible = vis;
            PhotonNetwork.JoinOrCreateRoom(name, ro, null);
        }
    }

    /// <summary>
    /// No open room matched, so create one with a server-chosen name.
    /// </summary>
    public virtual void OnPhotonRandomJoinFailed()
    {
        RoomOptions ro = new RoomOptions();
        ro.maxPlayers = 30;
        PhotonNetwork.CreateRoom(null, ro, null);
    }

    /// <summary>
    /// On the eighth failure in a row, count reaches 8, ranroomcreate is set and count goes back to
    /// 0; the flag takes effect on the next connect to the master.
    /// </summary>
    public virtual void OnPhotonJoinRoomFailed()
    {
        count++;
        if (count > 7)
        {
            ranroomcreate = true;
            count = 0;
        }

        ran = true;
        // speed is false after a channel join, so fall back to one serial random join; otherwise
        // only an info line is shown.
        if (!speed)
        {
            ViewManager.VM.Alert.addText(LangManager.LM.getLang("notroomjoin"), 10);
            PhotonNetwork.JoinRandomRoom(null, 0, MatchmakingMode.SerialMatching, null, null);
            speed = true;
        }
        else
        {
            ViewManager.VM.Info.addText("Find Channel", 5);
        }
    }

    public virtual void OnPhotonJoinFailed()
    {
        speed = true;
        if (ran)
        {
            PhotonNetwork.JoinRandomRoom(null, 0, MatchmakingMode.SerialMatching, null, null);
        }
        else
        {
            PhotonNetwork.JoinRandomRoom();
        }
    }

    /// <summary>
    /// Any connection failure switches PUN to offline mode; only MaxCcuReached shows the "server
    /// full" alert.
    /// </summary>
    public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        if (cause == DisconnectCause.MaxCcuReached)
        {
            ViewManager.VM.Alert.addText(LangManager.LM.getLang("serverfull"), 7);
        }
        offline = true;
        PhotonNetwork.offlineMode = true;
    }

    /// <summary>
    /// Clears the retry state, then sets the server label from the actual region. Regions outside
    /// the list keep the label that ServerSelect set.
    /// </summary>
    public void OnJoinedRoom()
    {
        ran = false;
        count = 0;
        ranroomcreate = false;

        if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.us)
        {
            GameManager.GM.Servername = LangManager.LM.getLang("Server1");
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.eu)
        {
            GameManager.GM.Servername = LangManager.LM.getLang("Server2");
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.jp)
        {
            GameManager.GM.Servername = LangManager.LM.getLang("Server3");
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.asia)
        {
            GameManager.GM.Servername = LangManager.LM.getLang("Server4");
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.au)
        {
            GameManager.GM.Servername = LangManager.LM.getLang("Server5");
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.cae)
        {
            GameManager.GM.Servername = LangManager.LM.getLang("Server6");
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.sa)
        {
            GameManager.GM.Servername = LangManager.LM.getLang("Server7");
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.usw)
        {
            GameManager.GM.Servername = LangManager.LM.getLang("Server8");
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.kr)
        {
            GameManager.GM.Servername = LangManager.LM.getLang("Server9");
        }
        else if (PhotonNetwork.networkingPeer.CloudRegion == CloudRegionCode.@in)
        {
            GameManager.GM.Servername = LangManager.LM.getLang("Server10");
        }
        // Saved as 0 so the next launch starts with the best-region choice.
        PlayerPrefs.SetInt("ServerSelect", 0);

        // Best counts up from 0 to 10 across joins; the join that finds it at 10 resets it and
        // deletes the cached best region, so the region is chosen again after every eleventh join.
        if (PlayerPrefs.GetInt("Best", 0) < 10)
        {
            PlayerPrefs.SetInt("Best", PlayerPrefs.GetInt("Best", 0) + 1);
        }
        else
        {
            PlayerPrefs.SetInt("Best", 0);
            PlayerPrefs.DeleteKey("PUNCloudBestRegion");
        }
        PlayerPrefs.Save();

        ViewManager.VM.Loading.SetActive(false);
        ViewManager.VM.Reconnect.SetActive(false);

        // "none" means no nickname was saved, so the nickname setup opens instead of the menu.
        string nick = AvoEx.EncryptPrefs.GetString("Nick", "none");
        if (!nick.Equals("none"))
        {
            GameManager.GM.Nicksetting.SetActive(false);
            GameManager.GM.NickName = nick;
            ViewManager.VM.inMenu();
        }
        else
        {
            GameManager.GM.Nicksetting.SetActive(true);
        }

        // With both flags set, Update now watches for a lost connection and reloads the scene.
        ConnectInUpdate = true;
        Connected = true;
        GameManager.GM.VerString();
        GameManager.GM.LastTeam = PunTeams.Team.none;
    }
}
