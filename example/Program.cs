using System;

/// <summary>
/// Starts the game at the title and plays it on typed lines until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Play.Load("Title");
        Console.WriteLine(Play.Screen());
        string line;
        while (!UnityEngine.Host.quit && (line = Console.ReadLine()) != null)
        {
            Play.Line(line);
            Console.WriteLine(Play.Screen());
        }
    }
}
