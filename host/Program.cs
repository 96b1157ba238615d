// The start (stands in for Unity's player with the game's scene and prefabs): see README.md.
using System;
using UnityEngine;

/// <summary>
/// The start: builds the example scene, runs a few frames so every script starts, then runs the commands read from
/// standard input, one a line, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Engine.PrefsFile = "PlayerPrefs.prefs";
        Scene.Build();
        Commands.Wait(0.05f);
        string Line;
        while (!Engine.QuitRequested && (Line = Console.ReadLine()) != null) Commands.Run(Line, Console.Out);
    }
}
