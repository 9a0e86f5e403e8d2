/*
 * Starts the game for a test the way the start does: a fresh save folder (or a given one), the
 * scene built by the start's own code, and typed commands run through the start's Commands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static string Save;

    public static void New(string save = null)
    {
        Save = save ?? Path.Combine(Path.GetTempPath(), "shop-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Save);
        Engine.Reset(AppDomain.CurrentDomain.BaseDirectory, Save, 1);
        Scene.Build();
        Commands.Quitting = false;
        Commands.Show(null);
    }

    public static List<string> Do(string command)
    {
        return Commands.Run(command);
    }
}
