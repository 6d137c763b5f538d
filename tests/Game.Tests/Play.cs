using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the example's scene and plays it through the engine's frames and input; what
/// the stand-ins print is captured. A script exception fails the test.
/// </summary>
public abstract class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        Console.SetOut(output);
        Scene.Build(1);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(Host.Errors);
    }

    /// <summary>What was printed since the last call.</summary>
    protected string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected static void Wait(float seconds)
    {
        Host.Run(seconds);
    }

    protected static void Tap(string name)
    {
        Assert.True(Session.Tap(name), "no active " + name);
        Wait(0.6f);
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected static string SpriteOf(string name)
    {
        return Find(name).GetComponent<SpriteRenderer>().sprite.name;
    }

    /// <summary>Launch, splash, then the menu once it has faded in.</summary>
    protected static void ToMenu()
    {
        Wait(3.6f);
    }

    /// <summary>Straight to a round, the tutorial already done.</summary>
    protected static void ToPlayground()
    {
        PlayerPrefs.SetInt("training", 0);
        ToMenu();
        Tap("Play");
        Wait(0.5f);
    }

    /// <summary>Waits until the round's targets have been shown and play has started.</summary>
    protected static void ToRound()
    {
        ToPlayground();
        Wait(5.5f);
    }

    protected static bool Wanted(Item item)
    {
        return ItemsController.Instance.CheckCaughtItem(item.GetSprite());
    }

    /// <summary>The next falling item that fits, once play runs and input is free.</summary>
    protected static Item NextItem(Func<Item, bool> fits, float below = 4)
    {
        for (int frame = 0; frame < 60 * 60; frame++)
        {
            Host.Step();
            if (!PlaygroundController.Instance.IsPaused() && !PlaygroundController.Instance.IsScreenAnimating()
                && !InputManager.Instance.IsListenerLocked())
            {
                Item item = PlaygroundController.Instance.GetItems().FirstOrDefault(i => !i.IsCaught() && !i.IsThrown()
                    && !i.IsAccelerated() && i.GetPosition().y < below && i.GetPosition().y > 0.5f && fits(i));
                if (item != null)
                {
                    return item;
                }
            }
        }
        throw new TimeoutException("no falling item came");
    }

    protected static void SwipeDown(Item item)
    {
        Session.Swipe(item.GetPosition(), item.GetPosition() - new Vector2(0, 1));
    }

    /// <summary>Swipes the next wanted item into the basket.</summary>
    protected static Item CatchTarget()
    {
        Item item = NextItem(Wanted);
        SwipeDown(item);
        Wait(1);
        return item;
    }
}
