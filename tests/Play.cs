using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as a player at the host does: the host's scenes and commands, and the
/// stand-in's frames. Logs keeps every line the game logged since the start.</summary>
static class Play
{
    public static List<string> Logs;

    public static void Start()
    {
        Scenes.Start();
        Engine.RunFrame();
        Logs = new List<string>();
        Singleton.ErrorHandler.OnUnityLog += (message, stackTrace, type) => Logs.Add(message);
    }

    public static void Type(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame();
        }
    }

    public static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static string Text(string name)
    {
        return Find<UnityEngine.UI.Text>(name).text;
    }

    public static void ToMenu()
    {
        Start();
        Type("press Space");
        Frames(2);
    }

    public static void ToSelect(bool teams)
    {
        ToMenu();
        Type(teams ? "press joystick button 0" : "press joystick button 1");
        Frames(2);
    }

    /// <summary>Free-for-all: players 1 to count join, then confirm the cell their cursor starts on.</summary>
    public static void ToGame(int count)
    {
        ToSelect(false);
        for (int player = 1; player <= count; player++)
        {
            Type("press Alpha" + player);
        }
        for (int player = 1; player <= count; player++)
        {
            Type("press Alpha" + player);
        }
        Frames(3);
    }

    /// <summary>Team mode: four players join and confirm, and the team screen comes up.</summary>
    public static void ToSelectTeam()
    {
        ToSelect(true);
        for (int player = 1; player <= 4; player++)
        {
            Type("press Alpha" + player, "press Alpha" + player);
        }
        Frames(2);
    }

    /// <summary>Players 1 and 2 go right, 3 and 4 left, and the team game starts.</summary>
    public static void ToTeamGame()
    {
        ToSelectTeam();
        Type("hold D", "hold L", "hold LeftArrow", "hold Keypad4");
        Frames(1);
        Type("release D", "release L", "release LeftArrow", "release Keypad4", "press Space");
        Frames(3);
    }

    public static List<GameObject> Bodies()
    {
        return Engine.Objects.Where(o => o.name == "Player(Clone)").ToList();
    }
}
