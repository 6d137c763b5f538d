using System;

/// <summary>
/// Starts the game as Unity would: builds the scene, then runs frames on commands from standard
/// input. The optional argument seeds Random, so a run can be repeated.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scene.Build(args.Length > 0 ? int.Parse(args[0]) : 1);
        Console.WriteLine(Session.Help);

        string line;
        while ((line = Console.ReadLine()) != null && Session.Execute(line))
        {
        }
    }
}
