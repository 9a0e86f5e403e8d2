/*
 * Thin wrapper over one SQLite connection for MyDbpass_Sys. Each query returns an open reader that
 * the caller walks to the end and never closes, so every new query first closes the reader and
 * command left from the one before. Values come in as decimal strings and are passed as
 * parameters, as integers when they parse as one, so they compare with INTEGER columns.
 */
using System.Data;
using Mono.Data.Sqlite;

public class DbAccess
{
    SqliteConnection dbConnection;
    SqliteCommand dbCommand;
    SqliteDataReader reader;

    public DbAccess(string connectionString)
    {
        dbConnection = new SqliteConnection(connectionString);
        dbConnection.Open();
    }

    /// <summary>
    /// SELECT items FROM table WHERE cols[0] ops[0] values[0] AND ...
    /// </summary>
    public SqliteDataReader SelectWhere(string tableName, string[] items, string[] cols, string[] operation, string[] values)
    {
        string query = "SELECT " + string.Join(", ", items) + " FROM " + tableName + " WHERE ";
        for (int i = 0; i < cols.Length; i++)
        {
            if (i > 0) { query += " AND "; }
            query += cols[i] + " " + operation[i] + " @v" + i;
        }
        SqliteCommand cmd = NewCommand(query);
        for (int i = 0; i < values.Length; i++)
        {
            AddValue(cmd, "@v" + i, values[i]);
        }
        return Execute(cmd);
    }

    /// <summary>
    /// One row whose first value counts the rows with that id whose column is neither NULL nor an
    /// empty string.
    /// </summary>
    public SqliteDataReader Exist(string tableName, string col, string idCol, int id)
    {
        SqliteCommand cmd = NewCommand("SELECT COUNT(NULLIF(" + col + ", '')) FROM " + tableName + " WHERE " + idCol + " = @id");
        cmd.Parameters.Add(new SqliteParameter("@id", id));
        return Execute(cmd);
    }

    public SqliteDataReader Count(string tableName, string col)
    {
        return Execute(NewCommand("SELECT COUNT(" + col + ") FROM " + tableName));
    }

    /// <summary>
    /// The whole table, columns in table order. Cells are kept as read (NULL becomes DBNull), so
    /// ToString gives "" for NULL.
    /// </summary>
    public DataTable ReadTableIntoDT(string tableName)
    {
        SqliteDataReader r = Execute(NewCommand("SELECT * FROM " + tableName));
        DataTable dt = new DataTable(tableName);
        for (int i = 0; i < r.FieldCount; i++)
        {
            dt.Columns.Add(r.GetName(i), typeof(object));
        }
        while (r.Read())
        {
            object[] cells = new object[r.FieldCount];
            r.GetValues(cells);
            dt.Rows.Add(cells);
        }
        CloseReader();
        return dt;
    }

    public void CloseSqlConnection()
    {
        CloseReader();
        if (dbConnection != null)
        {
            dbConnection.Close();
            dbConnection = null;
        }
    }

    SqliteCommand NewCommand(string query)
    {
        CloseReader();
        SqliteCommand cmd = dbConnection.CreateCommand();
        cmd.CommandText = query;
        return cmd;
    }

    SqliteDataReader Execute(SqliteCommand cmd)
    {
        dbCommand = cmd;
        reader = cmd.ExecuteReader();
        return reader;
    }

    void CloseReader()
    {
        if (reader != null) { reader.Close(); reader = null; }
        if (dbCommand != null) { dbCommand.Dispose(); dbCommand = null; }
    }

    static void AddValue(SqliteCommand cmd, string name, string value)
    {
        int n;
        if (int.TryParse(value, out n))
        {
            cmd.Parameters.Add(new SqliteParameter(name, n));
        }
        else
        {
            cmd.Parameters.Add(new SqliteParameter(name, value));
        }
    }
}
