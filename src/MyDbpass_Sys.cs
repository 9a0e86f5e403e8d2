/*
 * Makes sure the bundled database file has a copy in persistent storage when Awake runs. Once
 * ConnectDB is called, it opens that copy, caches the gear table and answers per-ID queries
 * through the DbAccess helper. Every query method uses the db field, so ConnectDB must run before
 * any of them, and OnDestroy closes the connection. The readers loop over all returned rows, so in
 * single-value lookups the last row wins and a missing ID gives the default value.
 */
using System.Collections.Generic;
using System.IO; 
using UnityEngine;
using UnityEngine.UI;
using Mono.Data.Sqlite;
using System.Data;

public class MyDbpass_Sys : MonoBehaviour
{
    public string DBnameSys;  //数据库名
    DbAccess db;
    string filepath;      //数据源url
    public bool Connected = false;
    /// <summary>
    /// Indexed by the integer in a gear row's first column, it holds that row's other columns as
    /// strings. IDs must lie between 0 and 1129, or storing the row throws.
    /// </summary>
    public List<string>[] Gear = new List<string>[1130];

    public void Awake()
    {
        // The copy goes here because this path is writable. The copy step runs only when the file
        // is absent, so later launches reuse the existing copy.
        filepath = Application.persistentDataPath + "/" + DBnameSys;
        if (!File.Exists(filepath))
        {
            // Reads the database from inside the packaged app through a jar URL, then waits until
            // the read is done before writing the bytes out.
            WWW wwwdbs = new WWW("jar:file://" + Application.dataPath + "!/assets/" + DBnameSys);
            Debug.Log(wwwdbs.bytesDownloaded);
            while (!wwwdbs.isDone) ;
            File.WriteAllBytes(filepath, wwwdbs.bytes);
        }
    }

    public void ConnectDB()
    {
        string openfileurl = "URI=file:" + filepath;
        db = new DbAccess(openfileurl);
        ReadGears();
    }

    public void ReadGears()
    {
        DataTable mydt = ReadTable("gear");
        foreach (DataRow name in mydt.Rows)
        {
            List<string> t = new List<string>();
            // Starts at 1 because column 0 is the ID used as the index below.
            for (int i = 1; i < mydt.Columns.Count; i++)
            {
                t.Add(name[i].ToString());
            }
            // A duplicate ID overwrites the row stored earlier.
            Gear[int.Parse(name[0].ToString())] = t;
        }
    }

    public int ReadInt(string TableName, string ColumeName, int IDnumber)
    {
        int value = 0;
        // Returns 0 when no row has this ID.
        SqliteDataReader reader = db.SelectWhere(TableName, new string[] { ColumeName }, new string[] { "ID" },new string[] { "=" },new string[] {IDnumber.ToString()});
        while(reader.Read())
        {
            value = reader.GetInt32(0);
        }
        return value;
    }

    public string ReadString(string TableName, string ColumeName, int IDnumber)
    {
        string value = null;
        SqliteDataReader reader = db.SelectWhere(TableName, new string[] { ColumeName }, new string[] { "ID" }, new string[] { "=" }, new string[] {IDnumber.ToString()} );
        while (reader.Read())
        {
            // Non-text values such as reals fall back to GetFloat, so a stored 2.5 comes back as
            // its float string. No match gives null.
            try
            {
                value = reader.GetString(0);
            }
            catch
            {
                value = reader.GetFloat(0).ToString();
            }
            
        }
        return value;
    }

    public List<int> ReadID(string TableName, string ColumeName, int value)
    {
        List<int> templist = new List<int>();
        SqliteDataReader reader = db.SelectWhere(TableName, new string[] { "ID" }, new string[] { ColumeName }, new string[] { "="}, new string[] {value.ToString()});
        while (reader.Read())
        {
            templist.Add(reader.GetInt32(0));
        }
        return templist;
    }

    /// <summary>
    /// Reads the first columes fields of each matching row, so the list holds columes entries for
    /// every row found.
    /// </summary>
    public List<string> ReadLine(string TableName, int IDnumber,int columes)
    {
        List<string> templist = new List<string>();
        SqliteDataReader reader = db.SelectWhere(TableName, new string[] { "*" }, new string[] { "ID" }, new string[] { "=" }, new string[] { IDnumber.ToString() });
        while (reader.Read())
        {
            for(int i =0;i<columes;i++)
            {
                templist.Add(reader.GetValue(i).ToString());
            }  
        }
        return templist;
    }

    public bool Exist(string TableName,string ColumName,int ID)
    {
        bool Ex = false;
        SqliteDataReader reader = db.Exist(TableName, ColumName, "ID", ID);
        while(reader.Read())
        {
            // Any nonzero first value counts as existing. If no rows come back, the result stays
            // false.
            if(reader.GetInt32(0) == 0)
            {
                Ex = false;
            }
            else
            {
                Ex = true;
            }
        }
        return Ex;
    }

    public int Count(string TableName,string ColumeName)
    {
        int value = 0;
        SqliteDataReader reader = db.Count(TableName, ColumeName);
        while(reader.Read())
        {
            value = reader.GetInt32(0);
            // Returns the first row's value at once without reading further rows.
            return value;
        }
        return value;
    }

    public DataTable ReadTable(string TableName)
    {
        DataTable dt = new DataTable();
        dt = db.ReadTableIntoDT(TableName);
        return dt;
    }
    public void CloseDB()
    {
        db.CloseSqlConnection();
    }

    void OnDestroy()
    {
        CloseDB();
    }
}
