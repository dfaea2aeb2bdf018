// The start: runs the game in real time, one command a line from standard input (end of input quits).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

public static class Program
{
    public static int Main()
    {
        GameHost host = new GameHost(Console.Out);
        BlockingCollection<string> lines = new BlockingCollection<string>();
        // Reading on a background thread keeps the frame loop from blocking on input;
        // CompleteAdding at end of input marks the queue as finished.
        Thread reader = new Thread(() =>
        {
            string l;
            while ((l = Console.ReadLine()) != null) lines.Add(l);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();
        Stopwatch clock = Stopwatch.StartNew();
        long frame = 0;
        while (!host.Quit)
        {
            if (!host.Busy)
            {
                // At most one command is taken per frame, and none while the host is busy; the
                // loop stops only once input has ended and the queue is empty.
                if (lines.TryTake(out string line)) host.Apply(line);
                else if (lines.IsCompleted) break;
            }
            host.Step();
            frame++;
            // Frame n is due n*1000/FramesPerSecond ms after start; a late frame gets no sleep, so
            // the following frames catch up.
            long ahead = frame * 1000 / GameHost.FramesPerSecond - clock.ElapsedMilliseconds;
            if (ahead > 0) Thread.Sleep((int)ahead);
        }
        return 0;
    }
}
