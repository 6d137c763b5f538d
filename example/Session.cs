using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The typed commands: each drives the engine's input and frames the way a player's finger would.
/// Coordinates are world units, as look prints them.
/// </summary>
public static class Session
{
    public const string Help = "commands: tap NAME | tap X Y | swipe X1 Y1 X2 Y2 | hold X Y SECONDS | wait SECONDS | back | pause | resume | look | quit";

    /// <summary>Press and release on the next two frames.</summary>
    public static void Tap(Vector2 point)
    {
        Host.SetMouse(true, point);
        Host.Step();
        Host.SetMouse(false, point);
        Host.Step();
    }

    /// <summary>Taps the first active object of that name at its position; false when there is none.</summary>
    public static bool Tap(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            return false;
        }
        Tap(target.transform.position);
        return true;
    }

    /// <summary>A quick drag: down, six frames of movement (0.1 s), release.</summary>
    public static void Swipe(Vector2 from, Vector2 to)
    {
        Host.SetMouse(true, from);
        Host.Step();
        for (int i = 1; i <= 6; i++)
        {
            Host.SetMouse(true, from + (to - from) * (i / 6f));
            Host.Step();
        }
        Host.SetMouse(false, to);
        Host.Step();
    }

    public static void Hold(Vector2 point, float seconds)
    {
        Host.SetMouse(true, point);
        Host.Run(seconds);
        Host.SetMouse(false, point);
        Host.Step();
    }

    public static void Back()
    {
        Host.PressEscape();
        Host.Step();
    }

    public static void Look()
    {
        foreach (SpriteRenderer render in Host.Visible())
        {
            Vector3 p = render.transform.position;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} ({2:0.00}, {3:0.00}) alpha {4:0.00}",
                render.name, render.sprite.name, p.x, p.y, render.color.a));
        }
    }

    /// <summary>Runs one typed command; false once the game has quit.</summary>
    public static bool Execute(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (words[0] + "/" + words.Length)
            {
                case "tap/2":
                    if (!Tap(words[1]))
                    {
                        Console.WriteLine("no active object named " + words[1]);
                    }
                    break;
                case "tap/3": Tap(new Vector2(number(1), number(2))); break;
                case "swipe/5": Swipe(new Vector2(number(1), number(2)), new Vector2(number(3), number(4))); break;
                case "hold/4": Hold(new Vector2(number(1), number(2)), number(3)); break;
                case "wait/2": Host.Run(number(1)); break;
                case "back/1": Back(); break;
                case "pause/1": Host.ApplicationPause(true); break;
                case "resume/1": Host.ApplicationPause(false); break;
                case "look/1": Look(); break;
                case "quit/1":
                    Host.Broadcast("OnApplicationQuit");
                    return false;
                default: Console.WriteLine(Help); break;
            }
        }
        catch (FormatException)
        {
            Console.WriteLine(Help);
        }
        return !Host.QuitRequested;
    }
}
