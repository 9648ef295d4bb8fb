using System;
using System.IO;

/// <summary>
/// The start: `dotnet run --project example -- input.txt` (standard input without a file).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Host host = new Host(Console.Out);
        // The tutorial's loading screen sends a player who has finished it to the menu.
        host.Start("LoadingScreenTutorial");
        using (TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
        {
            host.Run(input);
        }
        return 0;
    }
}
