// The host: plays the engine's part. It builds the scenes, runs the frames and passes on the user's typed commands.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        var host = new Commands(System.Console.Out);
        host.Start();
        string line;
        while (!host.Quit && (line = System.Console.ReadLine()) != null)
        {
            host.Run(line);
        }
        host.Stop();
        return 0;
    }
}
