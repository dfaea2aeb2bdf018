// The engine's part: builds in code what the Unity scenes and prefabs held, with blank placeholders for art.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Build fills the scene for a build index, and RegisterPrefabs maps each resource path to a
/// function that returns a new inactive object. Objects are made inactive, given their components
/// and references, and only then activated, so no script starts before its fields are set.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The layer that Map gives each map's Land object; it is public so other code can compare
    /// against the same number.
    /// </summary>
    public const int LandLayer = 9;

    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject g = new GameObject(name);
        // Passing false keeps the child's local position, rotation and scale at their defaults, so
        // it sits at the parent's origin instead of keeping its world placement.
        if (parent != null) g.transform.SetParent(parent, false);
        // Only this object is deactivated, so it stays hidden after its root is activated until
        // some code turns it on.
        if (!active) g.SetActive(false);
        return g;
    }

    // An inactive root: its scripts wake when it is activated, after it is built and wired.
    static GameObject Inactive(string name)
    {
        GameObject g = new GameObject(name);
        g.SetActive(false);
        return g;
    }

    static GameObject Root(string name, List<GameObject> roots)
    {
        // Every root goes into the list so BuildGame can activate them all together, in the order
        // they were added, once wiring is done.
        GameObject g = Inactive(name);
        roots.Add(g);
        return g;
    }

    static UILabel Label(string name, Transform parent, string key = null, bool active = true)
    {
        GameObject g = Obj(name, parent, active);
        UILabel l = g.AddComponent<UILabel>();
        // With a key, the label also gets a LangLabel carrying that key; with null, the text is
        // left for code to set. The UILabel is returned so callers can reach its object.
        if (key != null) g.AddComponent<LangLabel>().Key = key;
        return l;
    }

    // The player's name in its colour; as a button it changes the colour.
    static void NameLabel(string name, Transform parent)
    {
        GameObject g = Obj(name, parent);
        g.AddComponent<UILabel>();
        g.AddComponent<UIButton>();
        // The particle system lives on a child named after the label plus "Effect", e.g.
        // "NameEffect" for the menu's name label.
        g.AddComponent<NickLoad>().PS = Obj(name + "Effect", g.transform).AddComponent<ParticleSystem>();
    }

    static T Named<T>(string name) where T : UnityEngine.Object, new()
    {
        // Makes an empty asset of type T with only its name set, e.g. a Texture named "logo".
        T t = new T();
        t.name = name;
        return t;
    }

    public static void Build(int index)
    {
        // Index 0 is the logo scene; any other index builds the game scene.
        if (index == 0) BuildLogo(); else BuildGame();
    }

    static void BuildLogo()
    {
        GameObject logo = Inactive("Logo");
        logo.AddComponent<UITexture>();
        Logo l = logo.AddComponent<Logo>();
        l.logo1 = Named<Texture>("logo kr");
        l.logo2 = Named<Texture>("logo");
        // Activated last, after both textures are assigned, so Logo and the UITexture wake with
        // their fields in place.
        logo.SetActive(true);
    }

    static void BuildGame()
    {
        List<GameObject> roots = new List<GameObject>();
        // Roots are activated in list order at the end, so LangManager, added first, is activated
        // before every other root.
        Root("LangManager", roots).AddComponent<LangManager>();

        // Game manager and the parents of players, items and the user list
        GameObject gmo = Root("GameManager", roots);
        GameManager gm = gmo.AddComponent<GameManager>();
        gm.Hider = Obj("Hider", gmo.transform).transform;
        gm.Seeker = Obj("Seeker", gmo.transform).transform;
        gm.ItemManager = Obj("ItemManager", gmo.transform).transform;
        gm.playerList = Obj("playerList", gmo.transform).transform;
        gm.avatar = Named<Avatar>("avatar");
        gm.avatar2 = Named<Avatar>("avatar2");
        gm.shader = Named<Shader>("Outline");
        gm.originshader = Named<Shader>("Standard");

        GameObject mmo = Root("MapManager", roots);
        MapManager mm = mmo.AddComponent<MapManager>();
        mm.AS = mmo.AddComponent<AudioSource>();
        mm.AS.loop = true;
        mm.Temp = Obj("Temp", mmo.transform).transform;
        // Fills the map manager's hider start points and item spots before the manager is
        // activated.
        MapData(mm);
        gm.MM = mm;

        Root("CharacterManager", roots).AddComponent<CharacterManager>();
        Root("ServerManager", roots).AddComponent<ServerManager>();

        GameObject smo = Root("SoundManager", roots);
        SoundManager sm = smo.AddComponent<SoundManager>();
        smo.AddComponent<AudioSource>();
        // Each public AudioClip field of SoundManager gets an empty clip named after the field, so
        // a new clip field is filled with no change here; the Music array is not an AudioClip
        // field and is set on the next line.
        foreach (System.Reflection.FieldInfo f in typeof(SoundManager).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(sm, Named<AudioClip>(f.Name));
        sm.Music = new[] { Named<AudioClip>("Music 1"), Named<AudioClip>("Music 2"), Named<AudioClip>("Music 3") };

        GameObject emo = Root("EffManager", roots);
        EffManager em = emo.AddComponent<EffManager>();
        em.Hit = Obj("Hit", emo.transform).transform;
        em.HitPlayer = Obj("HitPlayer", emo.transform).transform;
        em.Gold = Obj("Gold", emo.transform).transform;
        em.Exp = Obj("Exp", emo.transform).transform;

        GameObject cam = Root("Main Camera", roots);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        FollowCamera fc = cam.AddComponent<FollowCamera>();
        // AL is a root of its own, not a child of the camera, so it does not move with the
        // camera's transform.
        fc.AL = Root("AL", roots).transform;
        gm.fcamera = fc;

        // Joysticks and their buttons
        GameObject jco = Root("JoystickConnecter", roots);
        JoystickConnecter jc = jco.AddComponent<JoystickConnecter>();
        jc.AS = jco.AddComponent<AudioSource>();
        jc.FC = fc;
        // Joy1 and Joy2 start inactive, and the buttons parented under them are hidden with them;
        // UD, LR, UD21 and UD22 hang on the connecter itself and are not affected.
        jc.Joy1 = Obj("Joy1", jco.transform, false);
        jc.Joy2 = Obj("Joy2", jco.transform, false);
        jc.Rote2 = Obj("Rote2", jc.Joy2.transform);
        jc.Rote3 = Obj("Rote3", jc.Joy2.transform);
        jc.Move2 = Obj("Move2", jc.Joy2.transform);
        jc.Move4 = Obj("Move4", jc.Joy2.transform);
        jc.LockButton1 = Obj("LockButton1", jc.Joy1.transform).AddComponent<ETCButton>();
        jc.LockButton2 = Obj("LockButton2", jc.Joy2.transform).AddComponent<ETCButton>();
        jc.JumpButton1 = Obj("JumpButton1", jc.Joy1.transform);
        jc.JumpButton2 = Obj("JumpButton2", jc.Joy2.transform);
        jc.BoomButton1 = Obj("BoomButton1", jc.Joy1.transform);
        jc.BoomButton2 = Obj("BoomButton2", jc.Joy2.transform);
        jc.Lowbutton1 = Obj("Lowbutton1", jc.Joy1.transform);
        jc.Lowbutton2 = Obj("Lowbutton2", jc.Joy2.transform);
        jc.UD = Obj("UD", jco.transform);
        jc.LR = Obj("LR", jco.transform);
        jc.UD21 = Obj("UD21", jco.transform);
        jc.UD22 = Obj("UD22", jco.transform);
        jc.lock1 = Named<Sprite>("lock");
        jc.lock2 = Named<Sprite>("locked");
        gm.JC = jc;

        // The screen
        GameObject ui = Root("UI Root", roots);
        ViewManager vm = ui.AddComponent<ViewManager>();
        // Alert sets the alert sound flag and Info the info one; Info2 sets neither.
        UI_AlertText alert = Label("Alert", ui.transform).gameObject.AddComponent<UI_AlertText>();
        alert.AlretSound = true;
        vm.Alert = alert;
        UI_AlertText info = Label("Info", ui.transform).gameObject.AddComponent<UI_AlertText>();
        info.InfoSound = true;
        vm.Info = info;
        vm.Info2 = Label("Info2", ui.transform).gameObject.AddComponent<UI_AlertText>();
        vm.Count = Label("Count", ui.transform).gameObject.AddComponent<UI_CountText>();
        vm.Loading = Obj("Loading", ui.transform, false);
        vm.Login = Obj("Login", ui.transform, false);
        // Reconnect is a child of the inactive Login panel, so it is visible only while Login is
        // active.
        vm.Reconnect = Obj("Reconnect", vm.Login.transform);
        Label("ReconnectLabel", vm.Reconnect.transform, "reconnect");
        vm.Adview = Obj("Adview", ui.transform, false);
        Label("AdviewLabel", vm.Adview.transform, "adview");
        gm.HM = ui.AddComponent<HPManager>();
        gm.HM.UL = Label("HP", ui.transform);
        gm.TimeLabel = Label("Time", ui.transform);
        gm.UTL = Obj("Chat", ui.transform).AddComponent<UITextList>();

        // The menu starts hidden; ViewManager.inMenu shows it and hides Login.
        GameObject menu = vm.Menu = Obj("Menu", ui.transform, false);
        NameLabel("Name", menu.transform);
        gm.VerLabel = Label("Version", menu.transform);
        gm.GoldLabel = Label("Gold", menu.transform);
        GameObject level = Obj("LevelBar", menu.transform);
        UI_Level ul = level.AddComponent<UI_Level>();
        ul.US = level.AddComponent<UISlider>();
        ul.UL = Label("Level", level.transform);
        gm.Level = ul;
        Label("OptionButton", menu.transform, "ui_option");
        Label("ServerButton", menu.transform, "ui_server");
        Label("ChannelButton", menu.transform, "room");
        Label("UserListButton", menu.transform, "userlist");

        gm.Nicksetting = Obj("Nicksetting", ui.transform, false);
        // The NickButton's Nick points at its own panel object; the NickChange panel below is
        // wired the same way.
        gm.Nicksetting.AddComponent<NickButton>().Nick = gm.Nicksetting;
        Label("NickTitle", gm.Nicksetting.transform, "nickname");
        Label("NickOk", gm.Nicksetting.transform, "ok");
        Label("NickCancel", gm.Nicksetting.transform, "cancle");

        GameObject change = gm.HiderChangerButton = Obj("HiderChangerButton", ui.transform, false);
        change.AddComponent<UITexture>();
        change.AddComponent<BoxCollider>();
        change.AddComponent<PickButton>();
        Label("ChangeLabel", change.transform, "objectchange");
        gm.ReviveButton = Obj("ReviveButton", ui.transform, false);
        gm.ReviveButton.AddComponent<Revive>();
        Label("ReviveLabel", gm.ReviveButton.transform, "revive");

        // Panels
        UIManager uim = ui.AddComponent<UIManager>();
        GameObject option = uim.Option = Obj("Option", ui.transform, false);
        Label("OptionTitle", option.transform, "ui_option");
        Label("JoyTitle", option.transform, "joymode");
        Joyset js = Obj("Joyset", option.transform).AddComponent<Joyset>();
        js.UT = js.gameObject.AddComponent<UITexture>();
        js.UL = Label("JoyMode", js.transform);
        js.j1 = Named<Texture>("joy1"); js.j2 = Named<Texture>("joy2"); js.j3 = Named<Texture>("joy3"); js.j4 = Named<Texture>("joy4");
        js.JC = jc;
        GameObject music = Obj("MusicSlider", option.transform);
        music.AddComponent<UISlider>();
        music.AddComponent<MusicOption>();
        GameObject sound = Obj("SoundSlider", option.transform);
        sound.AddComponent<UISlider>();
        sound.AddComponent<SoundOpen>();
        Label("SecretTitle", option.transform, "ui_secret");
        Secret secret = Obj("SecretToggle", option.transform).AddComponent<Secret>();
        // SecretInfo is parented to the UI root, not the option panel, and starts inactive, so
        // closing the option panel does not hide it.
        secret.t = Label("SecretInfo", ui.transform, "ui_secretinfo", false).gameObject;
        NameLabel("OptionName", option.transform);
        Label("ColorButton", option.transform, "nickcolor");
        Label("NickChangeButton", option.transform, "nickchange");

        GameObject server = uim.Server = Obj("Server", ui.transform, false);
        Label("ServerTitle", server.transform, "Server");
        // Eleven buttons, 0 to 10 inclusive: button i gets the language key "Server"+i and
        // ServerSelect.Server = i, e.g. i = 3 gives "Server3" selecting server 3.
        for (int i = 0; i <= 10; i++)
        {
            UILabel b = Label("Server" + i, server.transform, "Server" + i);
            b.gameObject.AddComponent<ServerSelect>().Server = i;
        }

        GameObject channel = uim.Channel = Obj("Channel", ui.transform, false);
        Label("ChannelTitle", channel.transform, "room");
        Label("ChannelInfo", channel.transform, "roominfo");
        Label("ChannelSecret", channel.transform, "roomsec");
        Label("ChannelJoin", channel.transform, "roomin");

        GameObject nick = uim.NickChange = Obj("NickChange", ui.transform, false);
        nick.AddComponent<NickButton>().Nick = nick;
        Label("NickChangeTitle", nick.transform, "nickchange");
        Label("NickChangeOk", nick.transform, "ok");
        Label("NickChangeCancel", nick.transform, "cancle");

        // Both lists are labels with no language key, so their text comes from code, and both
        // start hidden.
        uim.List = Label("List", ui.transform, null, false).gameObject;
        uim.List.AddComponent<UI_List>();
        uim.List2 = Label("UserList", ui.transform, null, false).gameObject;
        uim.List2.AddComponent<UI_UserList>();

        // Activation comes last and follows the list order, so every reference set above is in
        // place before any root's scripts run.
        foreach (GameObject r in roots) r.SetActive(true);
        // The toggle reports its initial state once, as NGUI does at start.
        EngineLoop.Later(() => secret.OnChange(gm.Secret));
    }

    // Where each map stands under the MapManager (as MapManager.Reset places it).
    static readonly Vector3[] MapOffset = {
        new Vector3(0f, 0f, 0f), new Vector3(-34.61f, 0f, -27.97f), new Vector3(-2.1f, 0f, -136.1f), new Vector3(-6.2f, 2.011073f, -12.8f),
        new Vector3(-37f, -5f, -10.01f), new Vector3(-222.3f, 0f, 61.85f), new Vector3(-18.99f, -4.278849f, 55.85f), new Vector3(-20.8f, 0f, 4.81f),
        new Vector3(-115.8f, 0f, 2.2f), new Vector3(-149.19f, -37.45f, -32.8f) };
    /// <summary>
    /// Yaw in degrees for each map, indexed like MapOffset by map number 0 to 9; Placed undoes it
    /// along with the offset.
    /// </summary>
    static readonly float[] MapTurn = { 0f, 0f, 90f, 0f, 0f, 90f, 0f, -157.8577f, 0f, 90f };

    // The play area in world space, the same for every map: it holds the taggers' start (x -30…-23, z -14…-6).
    static readonly Vector3[] Props = {
        new Vector3(-18f, 0f, -6f), new Vector3(-16f, 0f, -12f), new Vector3(-20f, 0f, -17f), new Vector3(-27f, 0f, -20f),
        new Vector3(-34f, 0f, -16f), new Vector3(-36f, 0f, -8f), new Vector3(-32f, 0f, -1f), new Vector3(-24f, 0f, 1f) };
    /// <summary>
    /// Six hide points in world space, shared by every map and placed by Map under HidePoint.
    /// </summary>
    static readonly Vector3[] Hides = {
        new Vector3(-14f, 0f, -9f), new Vector3(-22f, 0f, -24f), new Vector3(-38f, 0f, -12f),
        new Vector3(-30f, 0f, 4f), new Vector3(-18f, 0f, 2f), new Vector3(-33f, 0f, -22f) };
    /// <summary>
    /// Four item spots; MapData makes every map's item list refer to this one array.
    /// </summary>
    static readonly Vector3[] Items = {
        new Vector3(-20f, 0f, -10f), new Vector3(-26f, 0f, -4f), new Vector3(-31f, 0f, -12f), new Vector3(-25f, 0f, -16f) };

    static void MapData(MapManager mm)
    {
        // Ten entries per array, one per map, and every map gets the same three hider start
        // points, 0.5 above the ground.
        mm.HiderPoint = new Vector3[10];
        mm.HiderPoint2 = new Vector3[10];
        mm.HiderPoint3 = new Vector3[10];
        for (int t = 0; t < 10; t++)
        {
            mm.HiderPoint[t] = new Vector3(-15f, 0.5f, -8f);
            mm.HiderPoint2[t] = new Vector3(-35f, 0.5f, -3f);
            mm.HiderPoint3[t] = new Vector3(-22f, 0.5f, -21f);
        }
        // All ten item fields reference the same Items array, not copies, so writing an element
        // through any of them changes it for every map.
        mm.OfficeItem = Items; mm.HouseItem = Items; mm.CampItem = Items; mm.ShopItem = Items; mm.DemolitionItem = Items;
        mm.VillageItem = Items; mm.DungeonItem = Items; mm.ConsItem = Items; mm.StreetItem = Items; mm.CastleItem = Items;
    }

    // A child placed at a world point of map t.
    static GameObject Placed(string name, Transform parent, int t, Vector3 world)
    {
        GameObject g = Obj(name, parent);
        // Converts a world point into the map root's local space by removing the offset and then
        // the turn, so the child lands on that point if the root stands at MapOffset[t] turned by
        // MapTurn[t]. For map 2 and world point (-26, 0, -10), subtracting (-2.1, 0, -136.1) gives
        // (-23.9, 0, 126.1), and undoing the 90 degree turn gives local (-126.1, 0, -23.9). For
        // map 0, local equals world.
        g.transform.localPosition = Quaternion.Inverse(Quaternion.Euler(0f, MapTurn[t], 0f)) * (world - MapOffset[t]);
        return g;
    }

    static GameObject Piece(string name, Transform parent, int t, Vector3 world)
    {
        GameObject g = Placed(name, parent, t, world);
        g.AddComponent<MeshRenderer>();
        g.AddComponent<BoxCollider>();
        return g;
    }

    static GameObject Map(int t)
    {
        GameObject map = Inactive("Map " + t);
        Relocate r = map.AddComponent<Relocate>();
        // The land sits at world (-26, 0, -10), inside the area the furniture rings.
        GameObject land = Placed("Land", map.transform, t, new Vector3(-26f, 0f, -10f));
        land.layer = LandLayer;
        BoxCollider floor = land.AddComponent<BoxCollider>();
        // A 120 by 120 slab one unit thick, centred half a unit down, so it spans y -1 to 0 and
        // its top face is level with the land's origin.
        floor.center = new Vector3(0f, -0.5f, 0f);
        floor.size = new Vector3(120f, 1f, 120f);
        r.DynamicItem = Obj("DynamicItem", map.transform);
        // Eight furniture pieces, one per Props entry, each with a renderer and a box collider.
        for (int i = 0; i < Props.Length; i++) Piece("Furniture " + i, r.DynamicItem.transform, t, Props[i]);
        r.DynamicETC = Obj("DynamicETC", map.transform);
        GameObject doors = Obj("Doors", r.DynamicETC.transform);
        // Three doors along x = -40 at z = -20, -10 and 0, i times 10 added to -20.
        for (int i = 0; i < 3; i++) Piece("Door " + i, doors.transform, t, new Vector3(-40f, 0f, -20f + i * 10f));
        doors.AddComponent<TransDynamic>();
        GameObject boxes = Obj("Boxes", r.DynamicETC.transform);
        Piece("Box", boxes.transform, t, new Vector3(-12f, 0f, -20f));
        boxes.AddComponent<TransDynamicDelete>();
        r.HidePoint = Obj("HidePoint", map.transform);
        // Hide points are bare positions with no renderer or collider.
        for (int i = 0; i < Hides.Length; i++) Placed("Point " + i, r.HidePoint.transform, t, Hides[i]);
        return map;
    }

    static GameObject Player()
    {
        GameObject p = Inactive("Player");
        p.tag = "Player";
        Player_Controller pc = p.AddComponent<Player_Controller>();
        pc.rb = p.AddComponent<Rigidbody>();
        pc.ani = p.AddComponent<Animator>();
        pc.pv = p.AddComponent<PhotonView>();
        p.AddComponent<NavMeshAgent>();
        BoxCollider box = p.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.9f, 0f);
        box.size = new Vector3(0.6f, 1.8f, 0.6f);
        // The body's box starts disabled; with centre 0.9 and height 1.8 it would span from the
        // feet at y = 0 to y = 1.8.
        box.enabled = false;
        pc.ASWalk = p.AddComponent<AudioSource>();
        pc.ViewPoint = Obj("ViewPoint", p.transform).transform;
        GameObject tag = Obj("NameTag", p.transform);
        // The name tag floats at 2.2, above the 1.8 top of the body box; Name2 and LevelTag are
        // its children and move with it.
        tag.transform.localPosition = new Vector3(0f, 2.2f, 0f);
        tag.AddComponent<NameViewCamera>();
        pc.TM = tag.AddComponent<TextMesh>();
        pc.TM2 = Obj("Name2", tag.transform).AddComponent<TextMesh>();
        pc.LM = Obj("LevelTag", tag.transform).AddComponent<TextMesh>();
        return p;
    }

    static GameObject Prop(int n)
    {
        GameObject g = Inactive("Item " + n);
        // Props carry the "Player" tag too, the same tag as the player prefab.
        g.tag = "Player";
        g.AddComponent<MeshRenderer>();
        g.AddComponent<BoxCollider>();
        return g;
    }

    static GameObject Skin(int n)
    {
        GameObject g = Inactive("Skin " + n);
        Obj("Body", g.transform).AddComponent<CapsuleCollider>();
        GameObject head = Obj("Head", g.transform);
        // The Head child, 1.6 above the skin's origin, is handed to HeadFind.
        head.transform.localPosition = new Vector3(0f, 1.6f, 0f);
        g.AddComponent<HeadFind>().Head = head.transform;
        return g;
    }

    static GameObject Networked<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject g = Inactive(name);
        // The PhotonView is added before T, so it is already on the object when T is added.
        g.AddComponent<PhotonView>();
        g.AddComponent<T>();
        return g;
    }

    static GameObject Phase(string name, int kind)
    {
        GameObject g = Networked<GamePhase>(name);
        GamePhase p = g.GetComponent<GamePhase>();
        // Kind numbers the phase: GameWait 0, GameReady 1 and GameStart 2, as registered below.
        p.Kind = kind;
        p.pv = g.GetComponent<PhotonView>();
        return g;
    }

    static GameObject Item(string name, int type)
    {
        GameObject g = Inactive(name);
        g.AddComponent<Object_Item>().Type = type;
        g.AddComponent<Tween>();
        BoxCollider c = g.AddComponent<BoxCollider>();
        // A trigger box 1.5 wide and 3 tall, so bodies pass through it and entering fires
        // Object_Item.OnTriggerEnter instead of a collision.
        c.size = new Vector3(1.5f, 3f, 1.5f);
        c.isTrigger = true;
        return g;
    }

    static GameObject Effect(string name, bool sound)
    {
        GameObject g = Inactive(name);
        g.AddComponent<ParticleSystem>();
        // Only effects asked for with sound get an AudioSource; ExpEff is built without one.
        if (sound) g.AddComponent<AudioSource>();
        return g;
    }

    /// Every prefab the scripts load from Resources or instantiate through Photon.
    public static void RegisterPrefabs()
    {
        for (int t = 0; t < 10; t++)
        {
            // The loop variables are copied into locals because a C# for variable is shared by
            // every iteration; a lambda capturing t or n directly would see its final value, 10 or
            // 71, when called later.
            int map = t;
            Resources.Register("Map/" + t, () => Map(map));
            for (int n = 1; n <= 70; n++)
            {
                int prop = n;
                // Seventy prop paths per map, e.g. "Player/Item/3/Item 70", 700 in all; the prop
                // built does not depend on the map.
                Resources.Register("Player/Item/" + t + "/Item " + n, () => Prop(prop));
            }
        }
        for (int n = 1; n <= 3; n++)
        {
            int skin = n;
            Resources.Register("Player/Skin/Skin " + n, () => Skin(skin));
        }
        Resources.Register("Player/Player", Player);
        Resources.Register("JoinPlayer", () =>
        {
            GameObject g = Networked<JoinPlayer>("JoinPlayer");
            // JoinPlayer is given the PhotonView that Networked added before it.
            g.GetComponent<JoinPlayer>().pv = g.GetComponent<PhotonView>();
            return g;
        });
        Resources.Register("MapElement", () => Networked<MapElement>("MapElement"));
        Resources.Register("GameWait", () => Phase("GameWait", 0));
        Resources.Register("GameReady", () => Phase("GameReady", 1));
        Resources.Register("GameStart", () => Phase("GameStart", 2));
        string[] items = { "S_Heal", "S_Speed", "S_Hint", "S_Boom", "S_Search" };
        for (int i = 0; i < items.Length; i++)
        {
            string item = items[i];
            int type = i;
            // Type is the index in items, so S_Heal is 0 and S_Search is 4, matching the numbering
            // Object_Item acts on; item and type are copied into locals for the same capture
            // reason as above.
            Resources.Register("Object/" + item, () => Item(item, type));
        }
        Resources.Register("Object/Boom", () =>
        {
            GameObject g = Inactive("Boom");
            g.AddComponent<Rigidbody>();
            // A rigidbody with a small 0.3 box collider that is not a trigger, so it collides as a
            // solid.
            g.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
            g.AddComponent<Object_Boom>();
            return g;
        });
        Resources.Register("Object/Explosion", () =>
        {
            GameObject g = Inactive("Explosion");
            SphereCollider s = g.AddComponent<SphereCollider>();
            // The explosion's reach is a trigger sphere of radius 3, so bodies inside it are
            // detected, not blocked.
            s.radius = 3f;
            s.isTrigger = true;
            g.AddComponent<Explosion>();
            return g;
        });
        Resources.Register("Object/Arrow", () =>
        {
            GameObject g = Inactive("Arrow");
            g.AddComponent<Object_Arrow>();
            return g;
        });
        Resources.Register("Eff/Hit", () =>
        {
            GameObject g = Effect("Hit", true);
            // The Hit effect has a second particle system on a child, TimeEff.
            Obj("TimeEff", g.transform).AddComponent<ParticleSystem>();
            return g;
        });
        Resources.Register("Eff/HitPlayer", () => Effect("HitPlayer", true));
        Resources.Register("Eff/GoldEff", () =>
        {
            GameObject g = Effect("GoldEff", true);
            // Counter is loaded from "UI/Gold" when a GoldEff is built, not when it is registered,
            // so the later registration of "UI/Gold" is in place by then; Goldeff.Setting
            // instantiates that counter under itself.
            g.AddComponent<Goldeff>().Counter = Resources.Load("UI/Gold") as GameObject;
            return g;
        });
        Resources.Register("Eff/ExpEff", () =>
        {
            GameObject g = Effect("ExpEff", false);
            g.AddComponent<Expeff>();
            return g;
        });
        Resources.Register("UI/Gold", () =>
        {
            GameObject g = Inactive("GoldCount");
            Object_UIGold gold = g.AddComponent<Object_UIGold>();
            gold.UL = g.AddComponent<UILabel>();
            gold.AS = g.AddComponent<AudioSource>();
            return g;
        });
    }
}
