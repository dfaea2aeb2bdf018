// Test helpers: a game started through the host with its own prefs file, and the nickname server stand-in.
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    public readonly StringWriter Out = new StringWriter();
    public GameHost Host;
    public readonly string Prefs = Path.GetTempFileName();

    public Play(int seed = 1, string prefs = "{}")
    {
        File.WriteAllText(Prefs, prefs);
        Restart(seed);
    }

    /// A new start of the game with the same prefs file.
    public void Restart(int seed = 1)
    {
        Environment.SetEnvironmentVariable("UNITY_PREFS", Prefs);
        UnityEngine.Random.InitState(seed);
        Host = new GameHost(Out);
    }

    /// Runs the commands and returns what the screen printed meanwhile.
    public string Do(params string[] lines)
    {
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
        TcpListener l = new TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        process = Process.Start(new ProcessStartInfo("python3", "nickserver.py " + port) { WorkingDirectory = dir });
        Environment.SetEnvironmentVariable("WWW_HOSTS", "hide.gameserver.example=127.0.0.1:" + port);
        for (int i = 0; i < 100; i++)
        {
            try { using (new TcpClient("127.0.0.1", port)) return; } catch (SocketException) { Thread.Sleep(50); }
        }
    }

    public string Names { get { string f = Path.Combine(dir, "nickserver.names"); return File.Exists(f) ? File.ReadAllText(f) : ""; } }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("WWW_HOSTS", null);
        process.Kill();
        process.WaitForExit();
        Directory.Delete(dir, true);
    }
}
