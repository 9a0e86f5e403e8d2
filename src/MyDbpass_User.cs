/*
 * The save slot. Everything the player builds up lives in the public fields below, and the rest of
 * the game reads and changes them in place. ConnectDB copies the shipped new-game save into
 * persistent storage the first time, the same way MyDbpass_Sys copies its database, and then loads
 * every member from it. SaveAll writes them all back in one transaction. It also runs on a worker
 * thread (AutoSave), so it touches no Unity API and works on a copy taken when it starts.
 *
 * In the file, Info holds the single numbers by name, each int or bool array has a table of
 * (ID, value), and each array or list of string rows has a table of (ID, col, value) with one row
 * per cell. A null row has no cells. The array sizes below are what the callers index.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using UnityEngine;
using Mono.Data.Sqlite;

public class MyDbpass_User : MonoBehaviour
{
    public string DBnameUser;
    public bool saving = false;

    public int money;
    public int tutorial;
    public int PetID;
    public int BossID;
    public int decorationlock;
    public int storage;
    public int craftnumber;

    public int[] Mission = new int[310];
    public int[] Material = new int[1130];
    public bool[] CraftAvailable = new bool[1130];
    public int[] advchoice = new int[8];
    public int[] bossskills = new int[7];

    public List<List<string>> Storage = new List<List<string>>();
    public List<string>[] Stuff = new List<string>[58];
    public List<string>[] Onuse = new List<string>[58 * 5];
    public List<string>[] ShopItem = new List<string>[4];
    public List<string>[] Advanture = new List<string>[40];
    public List<string>[] EnemyAvailable = new List<string>[300];
    public List<string>[] StuffEnemy = new List<string>[300];
    public List<string>[] StuffSkill = new List<string>[600];
    public List<string>[] CraftGearCodeAvailable = new List<string>[AF.GearCode.Length];
    public List<string>[] CraftList = new List<string>[11];
    public List<string>[] Temp = new List<string>[60];

    string NewGameDB = "User.db";
    string filepath;
    object saveLock = new object();

    public void ConnectDB()
    {
        // The save lives under Application.persistentDataPath, so DBnameUser must be set before
        // ConnectDB runs; SaveAll writes to the filepath built here, so ConnectDB has to run
        // before any save.
        filepath = Application.persistentDataPath + "/" + DBnameUser;
        // The new-game file is copied only when no save exists yet, so an existing save is never
        // overwritten by it.
        if (!File.Exists(filepath))
        {
            // The jar:file URL reads the file from inside the Android package, where File cannot
            // reach. The loop below spins until the read is done, holding up the caller until
            // then.
            WWW wwwdbs = new WWW("jar:file://" + Application.dataPath + "!/assets/" + NewGameDB);
            while (!wwwdbs.isDone) ;
            File.WriteAllBytes(filepath, wwwdbs.bytes);
        }
        using (SqliteConnection db = new SqliteConnection("URI=file:" + filepath))
        {
            db.Open();
            // Info is gathered into a dictionary first, so the order of its rows does not matter.
            // If a name appears twice, the last row read wins, and a name the file lacks loads as
            // 0 through ReadInfo.
            Dictionary<string, int> info = new Dictionary<string, int>();
            using (SqliteCommand cmd = new SqliteCommand("SELECT name, value FROM Info", db))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    info[reader.GetString(0)] = reader.GetInt32(1);
                }
            }
            money = ReadInfo(info, "money");
            tutorial = ReadInfo(info, "tutorial");
            PetID = ReadInfo(info, "PetID");
            BossID = ReadInfo(info, "BossID");
            decorationlock = ReadInfo(info, "decorationlock");
            storage = ReadInfo(info, "storage");
            craftnumber = ReadInfo(info, "craftnumber");

            // Each array is replaced by one of the length it already has. So these field sizes,
            // not the file, decide how many entries exist, and file ids at or past that size are
            // dropped.
            Mission = ReadInts(db, "Mission", Mission.Length);
            Material = ReadInts(db, "Material", Material.Length);
            // The table holds ints, and any non-zero value counts as true; for example, a stored 2
            // loads as true and is saved back as 1.
            int[] craft = ReadInts(db, "CraftAvailable", CraftAvailable.Length);
            CraftAvailable = new bool[craft.Length];
            for (int i = 0; i < craft.Length; i++)
            {
                CraftAvailable[i] = craft[i] != 0;
            }
            advchoice = ReadInts(db, "advchoice", advchoice.Length);
            bossskills = ReadInts(db, "bossskills", bossskills.Length);

            // Null rows are skipped, so Storage comes back compacted. Stored ids 0 and 2 load as
            // positions 0 and 1, and the next save writes them as ids 0 and 1.
            Storage = new List<List<string>>();
            foreach (List<string> row in ReadRows(db, "Storage"))
            {
                if (row != null) { Storage.Add(row); }
            }
            // Fit keeps the field's fixed length. Ids that have no cells stay null, and ids past
            // the length are lost.
            Stuff = Fit(ReadRows(db, "Stuff"), Stuff.Length);
            Onuse = Fit(ReadRows(db, "Onuse"), Onuse.Length);
            ShopItem = Fit(ReadRows(db, "ShopItem"), ShopItem.Length);
            Advanture = Fit(ReadRows(db, "Advanture"), Advanture.Length);
            EnemyAvailable = Fit(ReadRows(db, "EnemyAvailable"), EnemyAvailable.Length);
            StuffEnemy = Fit(ReadRows(db, "StuffEnemy"), StuffEnemy.Length);
            StuffSkill = Fit(ReadRows(db, "StuffSkill"), StuffSkill.Length);
            CraftGearCodeAvailable = Fit(ReadRows(db, "CraftGearCodeAvailable"), CraftGearCodeAvailable.Length);
            CraftList = Fit(ReadRows(db, "CraftList"), CraftList.Length);
            Temp = Fit(ReadRows(db, "Temp"), Temp.Length);
        }
    }

    /// <summary>
    /// Writes every member back, replacing what the file held. A failed save leaves the file as it
    /// was. saving is true while it runs and false afterwards, whatever happened.
    /// </summary>
    public void SaveAll()
    {
        // This is set before the lock is taken, so it already reads true while this call waits for
        // another save to finish.
        saving = true;
        lock (saveLock)
        {
            try
            {
                // The copy is taken first, so the main thread can go on changing the members while
                // the file is written.
                Dictionary<string, int> info = new Dictionary<string, int>();
                info["money"] = money;
                info["tutorial"] = tutorial;
                info["PetID"] = PetID;
                info["BossID"] = BossID;
                info["decorationlock"] = decorationlock;
                info["storage"] = storage;
                info["craftnumber"] = craftnumber;
                // The bools become 1 and 0, the form that ConnectDB reads back.
                int[] craft = new int[CraftAvailable.Length];
                for (int i = 0; i < craft.Length; i++)
                {
                    craft[i] = CraftAvailable[i] ? 1 : 0;
                }
                Dictionary<string, int[]> ints = new Dictionary<string, int[]>();
                ints["Mission"] = (int[])Mission.Clone();
                ints["Material"] = (int[])Material.Clone();
                ints["CraftAvailable"] = craft;
                ints["advchoice"] = (int[])advchoice.Clone();
                ints["bossskills"] = (int[])bossskills.Clone();
                Dictionary<string, List<string>[]> rows = new Dictionary<string, List<string>[]>();
                // CopyRows gives each row its own list, so later edits to a row's cells on the
                // main thread do not reach the rows being written.
                rows["Storage"] = CopyRows(Storage.ToArray());
                rows["Stuff"] = CopyRows(Stuff);
                rows["Onuse"] = CopyRows(Onuse);
                rows["ShopItem"] = CopyRows(ShopItem);
                rows["Advanture"] = CopyRows(Advanture);
                rows["EnemyAvailable"] = CopyRows(EnemyAvailable);
                rows["StuffEnemy"] = CopyRows(StuffEnemy);
                rows["StuffSkill"] = CopyRows(StuffSkill);
                rows["CraftGearCodeAvailable"] = CopyRows(CraftGearCodeAvailable);
                rows["CraftList"] = CopyRows(CraftList);
                rows["Temp"] = CopyRows(Temp);

                using (SqliteConnection db = new SqliteConnection("URI=file:" + filepath))
                {
                    db.Open();
                    // Every DELETE and INSERT below belongs to this one transaction. If anything
                    // throws before Commit, disposing the transaction rolls all of them back.
                    using (SqliteTransaction t = db.BeginTransaction())
                    {
                        WriteInfo(db, info);
                        foreach (KeyValuePair<string, int[]> pair in ints)
                        {
                            WriteInts(db, pair.Key, pair.Value);
                        }
                        foreach (KeyValuePair<string, List<string>[]> pair in rows)
                        {
                            WriteRows(db, pair.Key, pair.Value);
                        }
                        t.Commit();
                    }
                }
            }
            catch (Exception e)
            {
                // The error is only logged; the caller gets no exception and cannot tell that the
                // save failed.
                Console.Error.WriteLine("SaveAll failed: " + e.Message);
            }
            finally
            {
                saving = false;
            }
        }
    }

    /// <summary>
    /// TryGetValue leaves value at 0 when the name is missing, so an absent entry loads as 0.
    /// </summary>
    static int ReadInfo(Dictionary<string, int> info, string name)
    {
        int value = 0;
        info.TryGetValue(name, out value);
        return value;
    }

    /// <summary>
    /// Ids outside 0..size-1 are ignored and ids with no row stay 0. If an id appears twice, the
    /// last row read wins.
    /// </summary>
    static int[] ReadInts(SqliteConnection db, string table, int size)
    {
        int[] values = new int[size];
        using (SqliteCommand cmd = new SqliteCommand("SELECT ID, value FROM " + table, db))
        using (SqliteDataReader reader = cmd.ExecuteReader())
        {
            while (reader.Read())
            {
                int id = reader.GetInt32(0);
                if (id >= 0 && id < size) { values[id] = reader.GetInt32(1); }
            }
        }
        return values;
    }

    /// <summary>
    /// The rows rebuilt from their cells in column order, indexed by ID; ids with no cells are null.
    /// </summary>
    static List<List<string>> ReadRows(SqliteConnection db, string table)
    {
        // The list is padded with nulls up to the highest id. Cells are appended in col order, so
        // col only sets the order of the cells: cells (0,0), (0,2) and (3,0) give row 0 two cells,
        // rows 1 and 2 null, and row 3 one cell.
        List<List<string>> rows = new List<List<string>>();
        using (SqliteCommand cmd = new SqliteCommand("SELECT ID, col, value FROM " + table + " ORDER BY ID, col", db))
        using (SqliteDataReader reader = cmd.ExecuteReader())
        {
            while (reader.Read())
            {
                int id = reader.GetInt32(0);
                if (id < 0) { continue; }
                while (rows.Count <= id) { rows.Add(null); }
                if (rows[id] == null) { rows[id] = new List<string>(); }
                // A NULL value comes back as a null cell, matching the DBNull that WriteRows
                // stores.
                rows[id].Add(reader.IsDBNull(2) ? null : reader.GetString(2));
            }
        }
        return rows;
    }

    /// <summary>
    /// An array of the given size holding the rows; rows past its end are dropped.
    /// </summary>
    static List<string>[] Fit(List<List<string>> rows, int size)
    {
        // When there are fewer rows than size, the trailing slots stay null.
        List<string>[] array = new List<string>[size];
        for (int i = 0; i < rows.Count && i < size; i++)
        {
            array[i] = rows[i];
        }
        return array;
    }

    /// <summary>
    /// Only the row lists are new; the cell strings are shared, and null rows stay null.
    /// </summary>
    static List<string>[] CopyRows(List<string>[] rows)
    {
        List<string>[] copy = new List<string>[rows.Length];
        for (int i = 0; i < rows.Length; i++)
        {
            if (rows[i] != null) { copy[i] = new List<string>(rows[i]); }
        }
        return copy;
    }

    static void WriteInfo(SqliteConnection db, Dictionary<string, int> info)
    {
        // Deleting first means that a name no longer in the dictionary disappears from the file.
        Execute(db, "DELETE FROM Info");
        using (SqliteCommand cmd = new SqliteCommand("INSERT INTO Info (name, value) VALUES (@a, @b)", db))
        {
            SqliteParameter name = cmd.Parameters.Add("@a", DbType.String);
            SqliteParameter value = cmd.Parameters.Add("@b", DbType.Int32);
            foreach (KeyValuePair<string, int> pair in info)
            {
                name.Value = pair.Key;
                value.Value = pair.Value;
                cmd.ExecuteNonQuery();
            }
        }
    }

    static void WriteInts(SqliteConnection db, string table, int[] values)
    {
        Execute(db, "DELETE FROM " + table);
        // One command is reused for every row, with only its parameter values changed each time.
        using (SqliteCommand cmd = new SqliteCommand("INSERT INTO " + table + " (ID, value) VALUES (@a, @b)", db))
        {
            SqliteParameter id = cmd.Parameters.Add("@a", DbType.Int32);
            SqliteParameter value = cmd.Parameters.Add("@b", DbType.Int32);
            // Every index is written, zeros included, so the table ends up with values.Length
            // rows.
            for (int i = 0; i < values.Length; i++)
            {
                id.Value = i;
                value.Value = values[i];
                cmd.ExecuteNonQuery();
            }
        }
    }

    static void WriteRows(SqliteConnection db, string table, List<string>[] rows)
    {
        Execute(db, "DELETE FROM " + table);
        using (SqliteCommand cmd = new SqliteCommand("INSERT INTO " + table + " (ID, col, value) VALUES (@a, @b, @c)", db))
        {
            SqliteParameter id = cmd.Parameters.Add("@a", DbType.Int32);
            SqliteParameter col = cmd.Parameters.Add("@b", DbType.Int32);
            SqliteParameter value = cmd.Parameters.Add("@c", DbType.String);
            for (int i = 0; i < rows.Length; i++)
            {
                // A null row writes no cells, and so does an empty list. Both come back from
                // ReadRows as null, or as no row at all when they are past the highest stored id.
                if (rows[i] == null) { continue; }
                for (int j = 0; j < rows[i].Count; j++)
                {
                    id.Value = i;
                    col.Value = j;
                    // A null cell is stored as DBNull, because a plain null cannot be passed as a
                    // parameter value.
                    value.Value = (object)rows[i][j] ?? DBNull.Value;
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }

    /// <summary>
    /// Runs one statement that returns no rows, such as the DELETEs before each rewrite.
    /// </summary>
    static void Execute(SqliteConnection db, string sql)
    {
        using (SqliteCommand cmd = new SqliteCommand(sql, db))
        {
            cmd.ExecuteNonQuery();
        }
    }
}
