using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as a device would: lists the build's scenes, loads "menu" and reads one command
/// a line. The saved progress lives outside the repo, or in the file given as the first argument.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string prefs = args.Length > 0 ? args[0] :
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cover_shooter.prefs");
        host.start(prefs);
        Console.WriteLine("scenes: " + string.Join(", ", UnityEngine.SceneManagement.SceneManager.scenes));
        Console.WriteLine("scene loaded: menu");
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0) host.run(line.Trim());
        }
    }
}
