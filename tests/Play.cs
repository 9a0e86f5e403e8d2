/*
 * Starts the game for a test the way the start does: a fresh save folder (or a given one), the
 * scene built by the start's own code, and typed commands run through the start's Commands; and
 * the purchases and stored items that tests of several parts begin with.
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
        Commands.Show(null);
    }

    public static List<string> Do(string command)
    {
        return Commands.Run(command);
    }

    /// <summary>Buys those rows of the shop window's purchase list, as its buttons do.</summary>
    public static void Buy(params int[] rows)
    {
        Do("call ShopUpgradeUI SetActive true");
        Do("call ShopUpgradeUI Reset");
        foreach (int row in rows) { Do("call Shop_item_purchase Purchase " + row); }
        Do("call ShopUpgradeUI close");
    }

    /// <summary>A storage row of that gear: plain, made by Gwen (staff 2), worth 150.</summary>
    public static List<string> Stored(int gearID)
    {
        return new List<string> { gearID.ToString(), "0", "0", "10", "12", "0", "0", "0", "2", "150" };
    }
}
