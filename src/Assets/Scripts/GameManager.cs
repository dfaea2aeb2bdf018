/*
 * Keeps the local player's gold and experience in encrypted prefs and shows them, counts the round
 * clock down, and on the master client runs each round as a step machine. Update creates the
 * player's networked JoinPlayer once a nickname is set, then calls Round every frame on the
 * master. Next records the step and its start time, and each step waits on Time.time or GameTimes
 * before moving on. Phases are published as scene objects whose end time travels in instantiation
 * data. GamePhase registers them back in GameWait, GameReady and GameStart, which the clock and
 * later steps read.
 */
using UnityEngine;
///////////////////////////////////////////
// GameManager 게임 관리자: 골드, 경험치, 레벨, 라운드 진행 (마스터 클라이언트)
///////////////////////////////////////////
public class GameManager : MonoBehaviour
{
    public static GameManager GM;

    public MapManager MM;
    public FollowCamera fcamera;
    public JoystickConnecter JC;
    public HPManager HM;
    public UITextList UTL;
    public Transform Hider;
    public Transform Seeker;
    public Transform ItemManager;
    public Transform playerList;
    public GameObject Nicksetting;
    public GameObject HiderChangerButton;
    public GameObject ReviveButton;
    public UILabel VerLabel;
    public UILabel GoldLabel;
    public UILabel TimeLabel;
    public UI_Level Level;
    public Avatar avatar;
    public Avatar avatar2;
    public Shader shader;
    public Shader originshader;

    public PunTeams.Team Team;
    public PunTeams.Team LastTeam;
    public GamePhase GameWait;
    public GamePhase GameReady;
    public GamePhase GameStart;
    /// <summary>
    /// Seconds left in the round, counted down by Update while a ready or start phase exists.
    /// </summary>
    public float GameTimes;
    public int inGamePlayerCount;
    public string NickName = "";
    public string Servername = " ";
    public GameObject MyPlayer;
    public JoinPlayer MyJoin;
    public bool Secret;
    public bool Gamein;
    public bool joinalret;
    public bool rev;
    public bool min1;
    public bool min2;
    public bool timereset;
    public bool timechk;

    // 라운드 시간: 숨는 시간 30초, 찾는 시간 180초
    public const float RoundTime = 210f;
    public const float SeekTime = 180f;
    const float WaitTime = 5f;
    const int RoomPlayers = 8;

    /// <summary>
    /// Round step 0 to 5 and the Time.time at which it began; Next sets both.
    /// </summary>
    int step;
    float stepTime;
    float itemTime;

    void Awake()
    {
        GM = this;
    }

    void Start()
    {
        ShowGold();
        ShowLevel();
    }

    public int getGold()
    {
        // Stored as a float and truncated: 120.9 reads as 120.
        return (int)AvoEx.EncryptPrefs.GetFloat("Gold", 0f);
    }

    public void addGold(int g)
    {
        AvoEx.EncryptPrefs.SetFloat("Gold", getGold() + g);
        AvoEx.EncryptPrefs.Save();
        ShowGold();
    }

    void ShowGold()
    {
        GoldLabel.text = getGold().ToString();
    }

    int getExp()
    {
        return (int)AvoEx.EncryptPrefs.GetFloat("Exp", 0f);
    }

    public void addExp(int e)
    {
        AvoEx.EncryptPrefs.SetFloat("Exp", getExp() + e);
        AvoEx.EncryptPrefs.Save();
        ShowLevel();
    }

    // 레벨당 경험치 100
    public int getLevel()
    {
        // Exp 250 gives level 3, and the bar below shows (250 % 100) / 100 = 0.5.
        return getExp() / 100 + 1;
    }

    void ShowLevel()
    {
        Level.Setting((getExp() % 100) / 100f, "Lv." + getLevel());
    }

    // 술래/숨는 플레이로 얻는 골드와 경험치
    public void getPointPlay(Vector3 pos)
    {
        // Adds nothing itself: it only asks EffManager for effects at pos, passing 30 and 60.
        EffManager.EM.EffLoad(2, 30, pos);
        EffManager.EM.EffLoad(3, 60, pos);
    }

    // 숨는 팀이 움직이며 얻는 골드와 경험치
    public void getPointMoving(Vector3 pos)
    {
        EffManager.EM.EffLoad(2, 3, pos);
        EffManager.EM.EffLoad(3, 10, pos);
    }

    public void VerString()
    {
        VerLabel.text = "Ver." + ServerManager.SM.Version + " " + Servername;
    }

    // 찾힌 숨는 팀에게 부활 버튼
    public void AdmobCall(bool b)
    {
        ReviveButton.SetActive(b);
    }

    // 부활: 광고 시청 후 다른 위치에서 부활 (라운드당 1번)
    public void AdRevive()
    {
        // rev is set and the button hidden before the ad, so a second press does nothing; the
        // reward callback calls PlayChangeItem(4).
        if (!rev && MyJoin != null)
        {
            rev = true;
            ReviveButton.SetActive(false);
            Admob.ShowRewarded(() => MyJoin.PlayChangeItem(4));
        }
    }

    public void AdButtonCall()
    {
        ViewManager.VM.Adview.SetActive(true);
    }

    void Update()
    {
        // Outside a room nothing runs, not even the clock.
        if (PhotonNetwork.room == null)
        {
            return;
        }
        if (MyJoin == null && NickName.Length > 0)
        {
            // The nickname and level go out as instantiation data, and Next(0) starts the round at
            // the wait step.
            GameObject g = PhotonNetwork.Instantiate("JoinPlayer", Vector3.zero, Quaternion.identity, 0, new object[] { NickName, getLevel() });
            MyJoin = g.GetComponent<JoinPlayer>();
            Next(0);
        }
        if (GameTimes > 0 && (GameReady != null || GameStart != null))
        {
            GameTimes -= Time.deltaTime;
            // Minutes and zero-padded seconds from whole seconds: 125.7 gives "2:05". The label is
            // written only when this text changes.
            string t = ((int)GameTimes / 60) + ":" + ((int)GameTimes % 60).ToString("00");
            if (TimeLabel.text != t)
            {
                TimeLabel.text = t;
            }
        }
        // Only the master advances rounds; other clients follow through the phase objects.
        if (PhotonNetwork.isMasterClient && MyJoin != null)
        {
            Round();
        }
    }

    // 라운드 진행: 대기 → 맵 생성 → 숨는 시간 → 찾는 시간 → 종료 → 다음 라운드
    void Round()
    {
        if (step == 0)
        {
            // The wait phase carries its end, network time plus 5 s, while step 1 waits those 5 s
            // by local Time.time.
            Phase("GameWait", (int)(PhotonNetwork.time + WaitTime));
            Next(1);
        }
        else if (step == 1 && Time.time >= stepTime + WaitTime)
        {
            // Map pieces from the last round (children of this object with a MapElement) are
            // destroyed before the new map is made.
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).GetComponent<MapElement>() != null)
                {
                    PhotonNetwork.Destroy(transform.GetChild(i).gameObject);
                }
            }
            MM.MapGeneration();
            Next(2);
        }
        else if (step == 2 && Time.time >= stepTime + 1f)
        {
            // GameReady ends 30 s from now (210 − 180), which is when GameTimes reaches SeekTime.
            GameTimes = RoundTime;
            Phase("GameReady", (int)(PhotonNetwork.time + RoundTime - SeekTime));
            Roles();
            Next(3);
        }
        else if (step == 3 && GameTimes <= SeekTime)
        {
            // Hiding time is over: GameReady is removed, and GameStart ends when the remaining
            // clock does.
            PhotonNetwork.Destroy(GameReady.gameObject);
            Phase("GameStart", (int)(PhotonNetwork.time + GameTimes));
            itemTime = 0;
            Next(4);
        }
        else if (step == 4)
        {
            // This step runs every frame: an item every 10 s, one notice at 120 s left and two
            // more at 45 s, each shown once per flag.
            inGamePlayerCount = Hider.childCount + Seeker.childCount;
            itemTime += Time.deltaTime;
            if (itemTime >= 10f)
            {
                itemTime = 0;
                MM.ItemCreate();
            }
            if (!min2 && GameTimes <= 120)
            {
                min2 = true;
                ViewManager.VM.Info.addText(LangManager.LM.getLang("2min"), 4f);
            }
            if (!min1 && GameTimes <= 45)
            {
                min1 = true;
                ViewManager.VM.Info.addText(LangManager.LM.getLang("1min"), 4f);
                ViewManager.VM.Info2.addText(LangManager.LM.getLang("1mininfo"), 5f);
            }
            // End checks begin 1 s into the step, and their order settles ties: no hiders wins for
            // the seekers even when the seekers are gone too or time is up.
            if (Time.time >= stepTime + 1f)
            {
                if (Hider.childCount == 0)
                {
                    End("seekwin");
                }
                else if (Seeker.childCount == 0)
                {
                    End("hidewin");
                }
                else if (GameTimes <= 0)
                {
                    End("timeover");
                }
            }
        }
        else if (step == 5 && Time.time >= stepTime + WaitTime)
        {
            // 5 s after the end, the next round starts from the wait step.
            Next(0);
        }
    }

    void Next(int s)
    {
        step = s;
        stepTime = Time.time;
    }

    void Phase(string name, int end)
    {
        // The end time is the phase object's first instantiation datum, which GamePhase.Start
        // reads back.
        PhotonNetwork.InstantiateSceneObject(name, Vector3.zero, Quaternion.identity, 0, new object[] { end });
    }

    void End(string key)
    {
        // The clock is zeroed and blanked so Update stops counting. The result goes to every
        // client's chat by RPC and to the local alert.
        GameTimes = 0;
        TimeLabel.text = " ";
        PhotonNetwork.Destroy(GameStart.gameObject);
        MyJoin.pv.RPC("ChatAll", PhotonTargets.All, LangManager.LM.getLang(key));
        ViewManager.VM.Alert.addText(LangManager.LM.getLang(key), 5f);
        Next(5);
    }

    // 술래와 숨는 팀을 정하고 남은 자리는 AI로 채운다
    void Roles()
    {
        // There are at least 8 slots, a quarter of them taggers: 3 players give 8 slots and 2
        // taggers. Each player becomes a tagger with chance remaining taggers over remaining
        // slots, and AI fill any tagger places left before hiders, so exactly total / 4 slots are
        // taggers.
        int total = System.Math.Max(RoomPlayers, playerList.childCount);
        int taggers = total / 4;
        int slot = 0;
        for (int i = 0; i < playerList.childCount; i++, slot++)
        {
            JoinPlayer jp = playerList.GetChild(i).GetComponent<JoinPlayer>();
            bool tagger = Random.Range(0, total - slot) < taggers;
            if (tagger)
            {
                taggers--;
            }
            // Play gets 1 for a tagger and 2 for a hider, on every client.
            jp.pv.RPC("Play", PhotonTargets.All, tagger ? 1 : 2);
        }
        for (; slot < total; slot++)
        {
            bool tagger = taggers > 0;
            Vector3 pos;
            int skin;
            if (tagger)
            {
                taggers--;
                skin = CharacterManager.CM.SelectChar;
                // AI taggers use the selected character skin and spawn in a fixed box, x −30 to
                // −23 and z −14 to −6.
                pos = new Vector3(Random.Range(-23f, -30f), 1, Random.Range(-6f, -14f));
            }
            else
            {
                skin = 1000 + CharacterManager.CM.getItemSkin();
                int r = Random.Range(0, 3);
                // AI hiders get 1000 plus a random item number and spawn near one of the map's
                // three hider points, within 2 units on x and z.
                pos = (r == 0 ? MM.HiderPoint[MM.Type] : r == 1 ? MM.HiderPoint2[MM.Type] : MM.HiderPoint3[MM.Type]) + new Vector3(Random.Range(-2f, 2f), 0, Random.Range(-2f, 2f));
            }
            // The last value is a whole number from 1 to 29, since integer Random.Range leaves out
            // its upper end.
            object[] data = new object[] { LangManager.LM.getAINAME(), skin, true, false, Random.Range(1, 30) };
            PhotonNetwork.InstantiateSceneObject("Player/Player", pos, Quaternion.identity, 0, data);
        }
        inGamePlayerCount = total;
    }
}
