// Stand-in for the Google Analytics plugin: prints each event and screen it would send.
using System;

public class GoogleAnalytics
{
    public static readonly GoogleAnalytics Instance = new GoogleAnalytics();

    public void LogEvent(string category, string action, string label, long value)
    {
        Console.WriteLine("analytics: event " + category + "/" + action);
    }

    public void LogScreen(string name)
    {
        Console.WriteLine("analytics: screen " + name);
    }
}
