/*
 * Starts the game as the engine would: builds the first scene, then reads one command a line from
 * standard input until it ends or the game quits. The commands are in README.md.
 */
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        Engine.RunFrame();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}
