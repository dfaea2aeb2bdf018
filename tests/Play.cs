// Test helpers: a game started through the host with its own prefs file, and the nickname server stand-in.
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests share GameManager.GM, environment variables and static audio state, hence the
/// assembly-wide ban on parallel runs.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly StringWriter Out = new StringWriter();
    public GameHost Host;
    public readonly string Prefs = Path.GetTempFileName();

    public Play(int seed = 1, string prefs = "{}")
    {
        // Written before Restart so that the very first start already reads these prefs.
        File.WriteAllText(Prefs, prefs);
        Restart(seed);
    }

    /// A new start of the game with the same prefs file.
    public void Restart(int seed = 1)
    {
        // Both are set before the host is built. The host reads this prefs file, and the same seed
        // gives the same roles.
        Environment.SetEnvironmentVariable("UNITY_PREFS", Prefs);
        UnityEngine.Random.InitState(seed);
        Host = new GameHost(Out);
    }

    /// Runs the commands and returns what the screen printed meanwhile.
    public string Do(params string[] lines)
    {
        // Output length before the commands. Only text printed after it is returned.
        int start = Out.ToString().Length;
        foreach (string l in lines) Host.Do(l);
        return Out.ToString().Substring(start);
    }

    /// Runs frames until the condition holds (a web request answers in real time), 15 s at the most.
    public string Until(Func<bool> condition)
    {
        int start = Out.ToString().Length;
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition() && clock.ElapsedMilliseconds < 15000) Host.Do("wait 0.02");
        return Out.ToString().Substring(start);
    }

    /// Sends the nickname dialog and waits for the web server's answer.
    public string Nick(string name)
    {
        string screen = Do("nick " + name);
        // The Loading object disappears once the server has answered.
        return screen + Until(() => !UnityEngine.GameObject.Find("Loading"));
    }

    /// A named player in the menu.
    public static Play Named(string name, int seed = 1)
    {
        Play p = new Play(seed);
        p.Do("wait 2");
        p.Nick(name);
        p.Do("wait 5");
        return p;
    }

    /// A named player whose first round gives it this team (the seed picks the roles).
    public static Play InTeam(PunTeams.Team team)
    {
        // Tries seeds 1, 2, 3 and so on until a round gives the wanted team, and disposes each
        // rejected game.
        for (int seed = 1; ; seed++)
        {
            Play p = Named("Alice", seed);
            p.Do("wait 3");
            if (GameManager.GM.Team == team) return p;
            p.Dispose();
        }
    }

    /// A tagger in the seek phase.
    public static Play Seeking()
    {
        Play p = InTeam(PunTeams.Team.red);
        p.Do("wait 30");
        return p;
    }

    /// Places the first AI hider this far in front of the local player (arranging the scene).
    public static UnityEngine.Transform Front(float distance)
    {
        UnityEngine.Transform me = GameManager.GM.MyPlayer.transform;
        UnityEngine.Transform hider = GameManager.GM.Hider.GetChild(0);
        // Skips the local player if it is the first hider.
        if (hider == me) hider = GameManager.GM.Hider.GetChild(1);
        // Raised 0.5 units so that the hider stays above the ground.
        hider.position = me.position + me.forward * distance + new UnityEngine.Vector3(0f, 0.5f, 0f);
        return hider;
    }

    /// Sends the AI taggers far away, so that they find no one for a while (arranging the scene).
    public static void TaggersAway()
    {
        UnityEngine.Transform seekers = GameManager.GM.Seeker;
        for (int i = 0; i < seekers.childCount; i++) seekers.GetChild(i).position = new UnityEngine.Vector3(300f, 0f, 300f);
    }

    /// The screen point `where` gives for a player, as "X Y".
    public string PointOf(string name)
    {
        System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(Do("where"), "Where: player " + System.Text.RegularExpressions.Regex.Escape(name) + ".* at (\\d+) (\\d+)");
        Assert.True(m.Success, name + " is not in view");
        return m.Groups[1].Value + " " + m.Groups[2].Value;
    }

    public void Dispose() { File.Delete(Prefs); }
}

public sealed class NickServer : IDisposable
{
    readonly Process process;
    readonly string dir = Directory.CreateTempSubdirectory().FullName;

    public NickServer()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Program.sln"))) root = Path.GetDirectoryName(root);
        File.Copy(Path.Combine(root, "stubs", "nickserver.py"), Path.Combine(dir, "nickserver.py"));
        // Port 0 lets the system pick a free port. The listener is stopped so that the Python
        // server can bind that port.
        TcpListener l = new TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        process = Process.Start(new ProcessStartInfo("python3", "nickserver.py " + port) { WorkingDirectory = dir });
        Environment.SetEnvironmentVariable("WWW_HOSTS", "hide.gameserver.example=127.0.0.1:" + port);
        // Waits up to 100 × 50 ms, about 5 s, for the server to accept. If it never does, it
        // returns without error.
        for (int i = 0; i < 100; i++)
        {
            try { using (new TcpClient("127.0.0.1", port)) return; } catch (SocketException) { Thread.Sleep(50); }
        }
    }

    public string Names { get { string f = Path.Combine(dir, "nickserver.names"); return File.Exists(f) ? File.ReadAllText(f) : ""; } }

    public void Dispose()
    {
        // Cleared first so that later games no longer reach the killed server.
        Environment.SetEnvironmentVariable("WWW_HOSTS", null);
        process.Kill();
        process.WaitForExit();
        Directory.Delete(dir, true);
    }
}
