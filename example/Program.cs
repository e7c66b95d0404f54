using System;
using UnityEngine;

// Starts the game as Unity would: the scene, its first frame, then one command a line from standard input until the game quits.
public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Host host = new Host(Console.Out);
        host.Start();

        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            host.Run(line);
        }
        PlayerPrefs.Save();
    }
}
