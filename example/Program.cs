// Starts the game: loads scene 0 and runs it in game time. Commands come one a line on standard input
// (see Host.Execute); without any, it runs a few seconds and shows the screen.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        bool any = false;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            any = true;
            if (line == "quit") break;
            try { Console.Write(Host.Execute(line)); }
            catch (Exception ex) { Console.WriteLine("error: " + ex.Message); }
            if (Application.quitRequested) break;
        }
        if (!any)
        {
            Engine.Run(5);
            Console.Write(Host.Show());
        }
        Host.Stop();
    }
}
