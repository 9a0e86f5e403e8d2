/*
 * The two databases: a new save folder gets both files on first connect, every table of the game
 * data reads back through MyDbpass_Sys, and what SaveAll writes on a worker thread comes back whole
 * in a fresh MyDbpass_User.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the two game databases against a new, empty save folder for each test. Connect resets the
/// Engine to that folder, adds a MyDbpass_Sys and connects it, then connects a MyDbpass_User on the
/// same GameObject, in that order. NewUser can be called again later to add a second user component
/// over the same Save0.db, which is how a save is compared with what reads back. The tests check
/// that both files appear, that every listed table yields rows and text through the Sys readers,
/// and that SaveAll run on its own thread clears the saving flag and round-trips each user field.
/// </summary>
public class DatabaseTests
{
    string save;
    GameObject go;
    MyDbpass_Sys sys;
    MyDbpass_User user;

    void Connect()
    {
        // A fresh GUID in the folder name gives every call its own empty save folder, so neither
        // database file exists until the connects below create them.
        save = Path.Combine(Path.GetTempPath(), "shop-db-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(save);
        // The engine is reset to the build output folder and the new save folder before any
        // component is added; DBnameSys is assigned between BeginLoad and EndLoad, and ConnectDB
        // runs only after EndLoad.
        Engine.Reset(AppDomain.CurrentDomain.BaseDirectory, save);
        Engine.BeginLoad();
        go = new GameObject("AF");
        sys = go.AddComponent<MyDbpass_Sys>();
        sys.DBnameSys = "Sys.db";
        Engine.EndLoad();
        sys.ConnectDB();
        // The user database is connected only after the system one, on the same GameObject.
        user = NewUser();
    }

    MyDbpass_User NewUser()
    {
        // Each call adds another component to go, so Connect must have run first; a later call
        // gives a separate reader of the same Save0.db.
        MyDbpass_User u = go.AddComponent<MyDbpass_User>();
        u.DBnameUser = "Save0.db";
        u.ConnectDB();
        return u;
    }

    [Fact]
    public void NewSaveFolderGetsBothDatabases()
    {
        Connect();
        Assert.True(File.Exists(Path.Combine(save, "Sys.db")));
        Assert.True(File.Exists(Path.Combine(save, "Save0.db")));
        // A fresh save starts with zero tutorial and money, boss skill 0 unbought (-1) and a
        // non-null Stuff row for the boss.
        Assert.Equal(0, user.tutorial);
        Assert.Equal(0, user.money);
        Assert.NotNull(user.Stuff[user.BossID]);
        Assert.Equal(-1, user.bossskills[0]);
        Assert.Equal("0", user.CraftList[10][12]);
    }

    [Fact]
    public void EveryTableReadsBack()
    {
        Connect();
        // Each pair is a table and one text column of it; Nametitle is the only table whose text
        // may be empty.
        string[,] texts = {
            { "Language", "english" }, { "Status", "english" }, { "tutorial", "english" }, { "Event", "english" },
            { "gear", "name_en" }, { "Skill", "name_en" }, { "Skill_boss", "detail_en" }, { "Food", "name_en" },
            { "Achievement", "detail_en" }, { "Shop_item_purchase", "name_en" }, { "stuff", "word0_en" },
            { "enemy", "detail_en" }, { "Advanture", "name_en" }, { "Mission", "reward" }, { "Nametitle", "ATK_cn" } };
        for (int t = 0; t < texts.GetLength(0); t++)
        {
            DataTable table = sys.ReadTable(texts[t, 0]);
            Assert.NotEmpty(table.Rows);
            foreach (DataRow row in table.Rows)
            {
                // The first column of each row is parsed as the row ID that ReadString looks up.
                string text = sys.ReadString(texts[t, 0], texts[t, 1], int.Parse(row[0].ToString()));
                Assert.True(text != null && (text != "" || texts[t, 0] == "Nametitle"), texts[t, 0] + " " + row[0]);
            }
        }
        // For each of these three tables, ReadLine returns as many values as its third argument
        // asks for.
        Assert.Equal(15, sys.ReadLine("Mission", 1, 15).Count);
        Assert.Equal(30, sys.ReadLine("Advanture", 0, 30).Count);
        Assert.Equal(11, sys.ReadLine("stuff", 2, 11).Count);
        Assert.Equal(sys.ReadInt("Skill", "exp", 101).ToString(), sys.ReadString("Skill", "exp", 101));
        Assert.True(sys.ReadInt("Shop_item_purchase", "price", 2) > 0);
        // ReadID returns the IDs of rows whose column holds the given value, so looking up gear
        // 401's own skill value must find 401 again.
        Assert.Contains(401, sys.ReadID("gear", "skill", int.Parse(sys.Gear[401][13])));
        Assert.Contains(0, sys.ReadID("Advanture", "e0", sys.ReadInt("Advanture", "e0", 0)));
        Assert.NotEmpty(sys.ReadID("Event", "event", 0));
        Assert.True(sys.Exist("Mission", "mission", 0));
        Assert.False(sys.Exist("Mission", "mission_bond", 0));
        // The Gear cache mirrors the gear table: row 754 has an empty first column, and row 1101's
        // second column equals its name_en.
        Assert.Equal("", sys.Gear[754][0]);
        Assert.Equal(sys.ReadString("gear", "name_en", 1101), sys.Gear[1101][1]);
    }

    [Fact]
    public void SaveAllOnAThreadReadsBackWhole()
    {
        Connect();
        user.money = 4321;
        user.tutorial = 7;
        user.Mission[286] = 2;
        user.Material[790] = 3;
        user.CraftAvailable[453] = true;
        user.bossskills[4] = 1;
        // A name holding quotes and an at sign checks that SaveAll writes such text back
        // unchanged.
        user.Stuff[2][0] = "Gwen 'the @ bold'";
        user.Storage.Add(new List<string> { "401", "1", "0", "8", "10", "1", "2", "4", "2", "120" });
        user.ShopItem[0] = new List<string> { "1", "0", "2", "0", "0", "1", "0", "0", "2", "0", "0", "0", "0" };
        user.EnemyAvailable[102] = new List<string> { "1", "1", "0", "0" };
        user.CraftList[10][12] = "1";
        // saving is set before the thread starts and SaveAll must clear it; Join makes the check
        // wait for the whole save.
        user.saving = true;
        Thread thread = new Thread(user.SaveAll);
        thread.Start();
        thread.Join();
        Assert.False(user.saving);

        // A second component over the same file can only show what SaveAll wrote, since nothing
        // else saved in between.
        MyDbpass_User back = NewUser();
        Assert.Equal(new[] { user.money, user.tutorial, user.PetID, user.BossID, user.decorationlock, user.storage, user.craftnumber },
            new[] { back.money, back.tutorial, back.PetID, back.BossID, back.decorationlock, back.storage, back.craftnumber });
        Assert.Equal(user.Mission, back.Mission);
        Assert.Equal(user.Material, back.Material);
        Assert.Equal(user.CraftAvailable, back.CraftAvailable);
        Assert.Equal(user.advchoice, back.advchoice);
        Assert.Equal(user.bossskills, back.bossskills);
        Assert.Equal(user.Storage, back.Storage);
        // The two arrays are paired by position, so mine[i] and read[i] must name the same field
        // of the two components.
        List<string>[][] mine = { user.Stuff, user.Onuse, user.ShopItem, user.Advanture, user.EnemyAvailable, user.StuffEnemy,
            user.StuffSkill, user.CraftGearCodeAvailable, user.CraftList, user.Temp };
        List<string>[][] read = { back.Stuff, back.Onuse, back.ShopItem, back.Advanture, back.EnemyAvailable, back.StuffEnemy,
            back.StuffSkill, back.CraftGearCodeAvailable, back.CraftList, back.Temp };
        for (int i = 0; i < mine.Length; i++)
        {
            Assert.Equal(mine[i], read[i]);
        }
    }
}
