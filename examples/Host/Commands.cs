/*
 * Does the engine's part of input and frames: each command line is typed input or a request to
 * run frames or to show the objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    const int FrameMilliseconds = 16;

    public static void Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        string verb = line.Split(' ')[0];
        string rest = line.Substring(verb.Length).Trim();
        switch (verb)
        {
            case "press":
                Engine.Press(rest);
                Engine.RunFrame();
                break;
            case "hold":
                Engine.Hold(rest, true);
                break;
            case "release":
                Engine.Hold(rest, false);
                break;
            case "axis":
                int space = rest.LastIndexOf(' ');
                Engine.SetAxis(rest.Substring(0, space), float.Parse(rest.Substring(space + 1), CultureInfo.InvariantCulture));
                break;
            case "click":
                string[] parts = rest.Split(' ');
                GameObject target = GameObject.Find(parts[0]);
                if (target == null)
                {
                    Console.WriteLine("no object " + parts[0]);
                    return;
                }
                target.SendMessage(parts[1]);
                Engine.RunFrame();
                break;
            case "pause":
                Engine.Pause(rest == "true");
                Console.WriteLine("launch type: " + Singleton.ScenesManager.ApplicationLaunchType);
                break;
            case "wait":
                Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "show":
                foreach (GameObject go in Engine.Objects)
                {
                    if (go.activeInHierarchy)
                    {
                        Console.WriteLine(Describe(go));
                    }
                }
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>Frames run for that long in real time.</summary>
    static void Wait(float seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        do
        {
            Thread.Sleep(FrameMilliseconds);
            Engine.RunFrame();
        }
        while (clock.Elapsed.TotalSeconds < seconds && !Engine.QuitRequested);
    }

    static string Describe(GameObject go)
    {
        List<string> parts = new List<string> { go.name, "pos=" + (Vector2)go.transform.position };
        Text text = go.GetComponent<Text>();
        if (text != null) parts.Add("text=\"" + text.text + "\"");
        Image image = go.GetComponent<Image>();
        if (image != null) parts.Add("sprite=" + SpriteName(image.overrideSprite ?? image.sprite) + " alpha=" + ((Color)image.color).a.ToString("0.00"));
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        if (group != null) parts.Add("alpha=" + group.alpha.ToString("0.00"));
        Light light = go.GetComponent<Light>();
        if (light != null) parts.Add("light=" + light.color);
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null) parts.Add("sprite=" + SpriteName(sprite.sprite));
        Renderer renderer = go.GetComponent<Renderer>();
        if (renderer != null && sprite == null) parts.Add("offset=" + renderer.material.mainTextureOffset);
        Rigidbody2D body = go.GetComponent<Rigidbody2D>();
        if (body != null) parts.Add("velocity=" + body.velocity);
        if (go.transform.eulerAngles != Vector3.zero) parts.Add("angles=" + go.transform.eulerAngles);
        if (go.transform.localScale != new Vector3(1, 1, 1)) parts.Add("scale=" + go.transform.localScale);
        return string.Join(" ", parts);
    }

    static string SpriteName(Sprite sprite)
    {
        return sprite == null ? "none" : sprite.name;
    }
}
