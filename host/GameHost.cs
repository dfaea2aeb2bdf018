// The start: runs the engine's frames, turns typed commands into the player's touches, sticks and buttons, and
// prints what the screen shows (every label that changes or comes into view, and the chat).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public class GameHost
{
    public const int FramesPerSecond = 50;
    readonly TextWriter output;
    /// <summary>
    /// Last line printed for each label. Print prints a label only when its line differs from this
    /// one, and it forgets labels that have left the screen, so they print again when they come
    /// back.
    /// </summary>
    readonly Dictionary<UILabel, string> shown = new Dictionary<UILabel, string>();
    /// <summary>
    /// How many lines of each chat list have already been printed, so that each chat line appears
    /// once.
    /// </summary>
    readonly Dictionary<UITextList, int> chat = new Dictionary<UITextList, int>();
    /// <summary>
    /// Frames the current command still holds; step counts them from 0, and each and done are the
    /// input before every held frame and the action after the last one.
    /// </summary>
    int hold;
    int step;
    Action<int> each;
    Action done;

    public bool Quit { get { return Application.quitting; } }
    public bool Busy { get { return hold > 0; } }

    public GameHost(TextWriter output)
    {
        this.output = output;
        // EngineLoop.Reset empties the world and sets Time.time to 0 before anything else, so the
        // scene built below is the only content.
        EngineLoop.Reset();
        PhotonNetwork.Reset();
        PlayerPrefs.Reload();
        Application.quitting = false;
        Input.touches.Clear();
        Scenes.RegisterPrefabs();
        // SceneBuilder lets later scene loads rebuild through Scenes.Build, and AfterFrame makes
        // Print run at the end of every frame. Scene 0 is then built directly rather than through
        // a pending load.
        EngineLoop.SceneBuilder = Scenes.Build;
        EngineLoop.AfterFrame = Print;
        Scenes.Build(0);
    }

    /// One frame, with the held command's input.
    public void Step()
    {
        // The per-frame input is given before the engine frame, so frame i's sticks or touches are
        // in place when Update reads them.
        if (hold > 0 && each != null) each(step);
        step++;
        EngineLoop.Frame();
        // done runs right after the last held frame: with hold 5 it runs after the fifth Frame,
        // once each has seen step 0 to 4.
        if (hold > 0 && --hold == 0 && done != null) done();
    }

    /// Runs a command to its end: the frames it holds (one at least).
    public void Do(string line)
    {
        // Every handled command path calls Hold, so hold is at least 1 and the loop runs at least
        // one frame.
        Apply(line);
        while (hold > 0) Step();
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same whatever the machine's locale is.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    void Hold(float seconds, Action<int> perFrame, Action end)
    {
        // Seconds become whole frames, at least one: 1.5 s gives 75 frames, and 0 s or 0.01 s
        // (0.5, which rounds to 0) gives 1.
        hold = Math.Max(1, (int)Math.Round(seconds * FramesPerSecond));
        step = 0;
        each = perFrame;
        done = end;
    }

    void Once(Action a)
    {
        // The action runs at once, before any frame. An exception from it is only reported, and
        // the command still takes one frame.
        try { a(); } catch (Exception e) { EngineLoop.Report(e); }
        Hold(0f, null, null);
    }

    // A button: its handler, and the click sound the UI kit plays.
    void Click(GameObject button, Action a)
    {
        // A null button skips the visibility check; an inactive one prints a notice and spends a
        // frame without running the handler. The sound comes after the handler in the same action,
        // so a handler that throws plays no sound.
        if (button != null && !button.activeInHierarchy) { output.WriteLine("(not on the screen)"); Hold(0f, null, null); return; }
        Once(() => { a(); SoundManager.SM.ButtonSound(); });
    }

    static bool Shown(params GameObject[] objects)
    {
        foreach (GameObject g in objects) if (g != null && g.activeInHierarchy) return true;
        return false;
    }

    public void Apply(string line)
    {
        // Missing arguments (IndexOutOfRangeException) or unparsable numbers (FormatException)
        // thrown while a command is set up print a bad-command line. A NullReferenceException
        // counts as off-screen only when there is no GameManager; other exceptions go on to the
        // caller.
        try { Command(line); }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            output.WriteLine("(bad command: " + line + ")");
            Hold(0f, null, null);
        }
        catch (NullReferenceException) when (GameManager.GM == null)
        {
            output.WriteLine("(not on the screen)");
            Hold(0f, null, null);
        }
    }

    void Command(string line)
    {
        // The first word is the command, rest is all the text after the first space, and a is rest
        // split on runs of spaces: "move 1 0 0.5" gives cmd "move" and a = {"1","0","0.5"}, while
        // "look" gives rest "".
        string cmd = line.Split(' ')[0].Trim();
        string rest = line.Length > cmd.Length ? line.Substring(cmd.Length + 1) : "";
        string[] a = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameManager gm = GameManager.GM;
        // Without a GameManager, jc and ui stay null. Reading them outside a handler, as the move
        // and jump cases do, throws the NullReferenceException that Apply turns into an off-screen
        // notice.
        JoystickConnecter jc = gm != null ? gm.JC : null;
        UIManager ui = gm != null ? Find<UIManager>() : null;
        switch (cmd)
        {
            // "wait 2" holds 100 frames with no input.
            case "wait": Hold(F(a[0]), null, null); break;
            case "quit": Once(() => ServerManager.SM.GameQuit()); break;
            case "nick": Click(gm.Nicksetting, () => gm.Nicksetting.GetComponent<NickButton>().OnClicked(rest)); break;
            case "cancel": Click(gm.Nicksetting, () => gm.Nicksetting.GetComponent<NickButton>().dis()); break;
            case "rename": Click(null, () => { ui.NickChangeOpen(); ui.NickChange.GetComponent<NickButton>().OnChanged(rest); }); break;
            case "color": Click(null, () => { ui.OptionOpen(); ui.Option.GetComponentInChildren<NickLoad>().getColor(); }); break;
            // The index is parsed inside the handler, so a bad or out-of-range number is reported
            // through Once rather than printed as a bad command.
            case "server": Click(null, () => ServerSelects()[int.Parse(a[0])].SS()); break;
            case "channel":
                // The channel name defaults to "", and the flag is false only when the second word
                // is "secret": "channel abc secret" passes ("abc", false) and "channel abc" passes
                // ("abc", true).
                Click(null, () => ServerManager.SM.OnJoinChannel(a.Length > 0 ? a[0] : "", a.Length < 2 || a[1] != "secret"));
                break;
            case "lang":
                Click(null, () =>
                {
                    LangManager lm = LangManager.LM;
                    // Any code other than kr, jp or th selects LangChangeUS.
                    if (a[0] == "kr") lm.LangChangeKR(); else if (a[0] == "jp") lm.LangChangeJP(); else if (a[0] == "th") lm.LangChangeTH(); else lm.LangChangeUS();
                });
                break;
            case "joymode": Click(null, () => { ui.OptionOpen(); Find<Joyset>().JoyStick(); }); break;
            case "music":
                Once(() => { Find<MusicOption>().GetComponent<UISlider>().value = F(a[0]); SoundManager.SM.MusicVolume(F(a[0])); });
                break;
            case "sound":
                Once(() => { Find<SoundOpen>().GetComponent<UISlider>().value = F(a[0]); SoundManager.SM.setSoundVolume(F(a[0])); });
                break;
            // Only the word "on" passes true.
            case "secret": Once(() => Find<Secret>().OnChange(a[0] == "on")); break;
            case "panel":
                Click(null, () =>
                {
                    switch (a[0])
                    {
                        case "option": ui.OptionOpen(); break;
                        case "server": ui.ServerOpen(); break;
                        case "channel": ui.ChannelOpen(); break;
                        case "nick": ui.NickChangeOpen(); break;
                        case "list": ui.ListOpen(); break;
                        // Any other panel name closes all panels and the list.
                        default: ui.allClose(); ui.ListClose(); break;
                    }
                });
                break;
            // Both list panels are reopened, so Print shows their labels again even when the text
            // is unchanged.
            case "list": Click(null, () => { Reopen(ui.List); ui.List2.SetActive(false); Reopen(ui.List2); }); break;
            case "users": Click(null, () => Reopen(ui.List2)); break;
            case "chat": Once(() => gm.MyJoin.ChatSend(rest)); break;
            case "reconnect": Click(ViewManager.VM.Reconnect, () => ServerManager.SM.conntimeim()); break;
            case "change":
                Click(gm.HiderChangerButton, () =>
                {
                    // With the collider disabled the press does nothing, but the click sound still
                    // plays, because return leaves only this handler.
                    if (!gm.HiderChangerButton.GetComponent<BoxCollider>().enabled) return;
                    gm.HiderChangerButton.GetComponent<PickButton>().OnClicked();
                    gm.MyJoin.PlayChangeItem(2);
                });
                break;
            case "revive": Click(gm.ReviveButton, () => gm.AdRevive()); break;
            case "look": Click(null, () => gm.fcamera.RandomView()); break;
            case "move":
            case "turn":
                // The vector is parsed before the visibility check, so missing numbers are a bad
                // command even when the sticks are hidden; the third number is the duration in
                // seconds.
                Vector2 v = new Vector2(F(a[0]), F(a[1]));
                if (!Shown(jc.Joy1, jc.Joy2)) { output.WriteLine("(not on the screen)"); Hold(0f, null, null); break; }
                // turn feeds Rote every frame and has no end action. move uses MoveSeeker when
                // Joy2 and Move4 are both active and Move otherwise, then releases with MoveEnd:
                // "move 0 1 0.5" gives 25 frames of input, then MoveEnd.
                if (cmd == "turn") Hold(F(a[2]), i => jc.Rote(v), null);
                else if (jc.Joy2.activeInHierarchy && jc.Move4.activeInHierarchy) Hold(F(a[2]), i => jc.MoveSeeker(v), jc.MoveEnd);
                else Hold(F(a[2]), i => jc.Move(v), jc.MoveEnd);
                break;
            // Any prefers the second button when it is active and otherwise the first, whose
            // visibility Click then checks.
            case "jump": Click(Any(jc.JumpButton1, jc.JumpButton2), jc.Jump); break;
            case "lock": Click(Any(jc.LockButton1.gameObject, jc.LockButton2.gameObject), jc.Lock); break;
            case "boom": Click(Any(jc.BoomButton1, jc.BoomButton2), jc.Boom); break;
            case "low": Click(Any(jc.Lowbutton1, jc.Lowbutton2), jc.Low2); break;
            case "up": Click(jc.UD, jc.CameraUp); break;
            case "down": Click(jc.UD, jc.CameraDown); break;
            case "left": Click(jc.LR, jc.Left); break;
            case "right": Click(jc.LR, jc.Right); break;
            case "viewup": Click(jc.UD21, jc.ViewUp); break;
            case "viewdown": Click(jc.UD22, jc.ViewDown); break;
            case "tap":
                // Without coordinates the tap lands at the screen centre. 2 / 50 s is two frames:
                // Began on frame 0, Ended on frame 1, then the touch list is cleared.
                Vector2 p = a.Length >= 2 ? new Vector2(F(a[0]), F(a[1])) : new Vector2(Screen.width / 2f, Screen.height / 2f);
                Hold(2f / FramesPerSecond, i =>
                {
                    Input.touches.Clear();
                    Input.touches.Add(new Touch { phase = i == 0 ? TouchPhase.Began : TouchPhase.Ended, position = p });
                }, () => Input.touches.Clear());
                break;
            case "where": Once(Where); break;
            // An empty line still spends one frame.
            case "": Hold(0f, null, null); break;
            default: output.WriteLine("(unknown command: " + cmd + ")"); Hold(0f, null, null); break;
        }
    }

    static T Find<T>() where T : Component
    {
        // Returns the first match in registration order, inactive objects included, or null when
        // there is none.
        foreach (GameObject g in EngineLoop.Objects())
        {
            T t = g.GetComponent<T>();
            if (t != null) return t;
        }
        return null;
    }

    // A panel opened again comes into view again.
    void Reopen(GameObject panel)
    {
        // Print forgets a label only when it sees it inactive at the end of a frame, which never
        // happens across this off-on switch, so the panel's own label is removed here to print
        // again. Labels on its children are not forgotten.
        panel.SetActive(false);
        shown.Remove(panel.GetComponent<UILabel>());
        panel.SetActive(true);
    }

    static GameObject Any(GameObject x, GameObject y) { return y.activeInHierarchy ? y : x; }

    static ServerSelect[] ServerSelects()
    {
        // Slots are indexed by each button's Server number, 0 to 10. Unmatched slots stay null,
        // and among duplicates the last one found wins.
        ServerSelect[] s = new ServerSelect[11];
        foreach (GameObject g in EngineLoop.Objects())
        {
            ServerSelect ss = g.GetComponent<ServerSelect>();
            if (ss != null) s[ss.Server] = ss;
        }
        return s;
    }

    // What the camera sees: the local player, the players and items in view.
    void Where()
    {
        GameManager gm = GameManager.GM;
        string me = gm.MyPlayer != null ? " position " + gm.MyPlayer.transform.position : "";
        // The heart count is the label text's length once '-' characters are removed; the time is
        // truncated to whole seconds.
        string hearts = gm.HM.UL.text.Replace("-", "");
        output.WriteLine("Where: team " + gm.Team + me + ", hearts " + hearts.Length + ", time " + (int)gm.GameTimes);
        Camera cam = Camera.main;
        foreach (Transform parent in new[] { gm.Seeker, gm.Hider })
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Player_Controller pc = parent.GetChild(i).GetComponent<Player_Controller>();
                // Skips non-players, the local player, objects on layer 8 and players with fewer
                // than three children, since the third child gives the marker position.
                if (pc == null || pc.gameObject == gm.MyPlayer || pc.gameObject.layer == 8 || pc.transform.childCount < 3) continue;
                // The point is the third child raised by 0.6 for blue-team players and by 0.9 for
                // others. Blue-team players also show their skin item's translated name.
                Vector3 at = pc.transform.GetChild(2).position + new Vector3(0f, pc.PCTeam == PunTeams.Team.blue ? 0.6f : 0.9f, 0f);
                string what = pc.PCTeam == PunTeams.Team.blue ? " (" + Plain(LangManager.LM.getLang(pc.SkinItemLang.ToString())) + ")" : "";
                Seen("player " + pc.PlayerName + what, cam, at);
            }
        }
        for (int i = 0; i < gm.ItemManager.childCount; i++)
        {
            Transform item = gm.ItemManager.GetChild(i);
            Seen("item " + item.name, cam, item.position);
        }
    }

    void Seen(string what, Camera cam, Vector3 at)
    {
        Vector3 s = cam.WorldToScreenPoint(at);
        // An object is listed only if it is in front of the camera (z above 0) and inside the
        // screen, edges included. Pixel coordinates are truncated and the distance is given to one
        // decimal.
        if (s.z > 0f && s.x >= 0f && s.x <= Screen.width && s.y >= 0f && s.y <= Screen.height)
            output.WriteLine("Where: " + what + " at " + (int)s.x + " " + (int)s.y + ", " + Vector3.Distance(cam.transform.position, at).ToString("0.0", CultureInfo.InvariantCulture) + " m");
    }

    static readonly Regex Markup = new Regex(@"\[(?:[0-9A-Fa-f]{6}|[0-9A-Fa-f]{2}|/?[bius]|-|/?sub|/?sup)\]");
    /// <summary>
    /// Null becomes "", bracket codes (hex colours, [b] [i] [u] [s], [-], [sub] and [sup] with
    /// their closers) are removed, and newlines show as " / ": "[ff0000]A[-]\nB" gives "A / B".
    /// </summary>
    public static string Plain(string s) { return Markup.Replace(s ?? "", "").Replace("\n", " / ").Trim(); }

    // The screen: each label that changed or came into view, and each new chat line.
    void Print()
    {
        HashSet<UILabel> visible = new HashSet<UILabel>();
        foreach (GameObject g in EngineLoop.Objects())
        {
            if (!g.activeInHierarchy) continue;
            foreach (UILabel l in g.GetComponents<UILabel>())
            {
                visible.Add(l);
                // Non-white labels get their RGB hex after the name, so a colour change alone
                // reprints the label.
                string colour = l.color == Color.white ? "" : " [" + ColorUtility.ToHtmlStringRGB(l.color) + "]";
                string text = Plain(l.text);
                string line = g.name + colour + ": " + text;
                if (shown.TryGetValue(l, out string last) && last == line) continue;
                shown[l] = line;
                // Empty text is recorded but not printed, so clearing a label prints nothing.
                if (text.Length > 0) output.WriteLine(line);
            }
            foreach (UITextList list in g.GetComponents<UITextList>())
            {
                // A list not seen before starts at 0, so all its lines print the first time.
                chat.TryGetValue(list, out int n);
                for (; n < list.lines.Count; n++) output.WriteLine("Chat: " + Plain(list.lines[n]));
                chat[list] = n;
            }
        }
        // The keys are copied because entries are removed during the loop.
        foreach (UILabel l in new List<UILabel>(shown.Keys)) if (!visible.Contains(l)) shown.Remove(l);
        output.Flush();
    }
}
