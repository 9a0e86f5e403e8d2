/*
 * The start: builds the shop scene on this machine's folders, prints the first screen, then reads
 * one command a line from the player until the input ends or the window is closed.
 */
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        string save = Environment.GetEnvironmentVariable("SHOP_SAVE") ?? Path.Combine(dir, "save");
        Directory.CreateDirectory(save);
        Engine.Reset(dir, save, Environment.TickCount);
        Scene.Build();
        foreach (string l in Commands.Show(null)) { Console.WriteLine(l); }
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            foreach (string l in Commands.Run(line)) { Console.WriteLine(l); }
        }
    }
}
