// The start: the game's scripts run on the stand-in engine from the Splash scene, driven by
// commands typed one a line on standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.WriteLine("commands: " + Host.Commands);
        Host.Start();
        string line;
        while ((line = Console.ReadLine()) != null) Host.Run(line);
        // The player writes the preferences when it quits.
        PlayerPrefs.Save();
    }
}
