using System;
using System.Configuration;
using System.Data;
using MySqlConnector;

/// <summary>
/// The data access that the business classes share: one connection string from web.config,
/// the values always sent as parameters @p0, @p1, ... in the order they are given.
/// </summary>
public static class DataAccess
{
    public static string ConnectionString
    {
        get { return ConfigurationManager.ConnectionStrings["TimeAttendance"].ConnectionString; }
    }

    static MySqlCommand Command(MySqlConnection con, string sql, object[] values)
    {
        MySqlCommand cmd = new MySqlCommand(sql, con);
        for (int i = 0; i < values.Length; i++)
            cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
        return cmd;
    }

    /// <summary>Runs a select (or several) and returns every result as a table of one DataSet.</summary>
    public static DataSet Select(string sql, params object[] values)
    {
        using (MySqlConnection con = new MySqlConnection(ConnectionString))
        using (MySqlCommand cmd = Command(con, sql, values))
        using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
        {
            DataSet ds = new DataSet();
            da.Fill(ds);
            return ds;
        }
    }

    /// <summary>Runs a statement and returns the number of rows it changed.</summary>
    public static int Execute(string sql, params object[] values)
    {
        using (MySqlConnection con = new MySqlConnection(ConnectionString))
        using (MySqlCommand cmd = Command(con, sql, values))
        {
            con.Open();
            return cmd.ExecuteNonQuery();
        }
    }

    /// <summary>Runs a statement and returns the first column of its first row (null when there is none).</summary>
    public static object Scalar(string sql, params object[] values)
    {
        using (MySqlConnection con = new MySqlConnection(ConnectionString))
        using (MySqlCommand cmd = Command(con, sql, values))
        {
            con.Open();
            object o = cmd.ExecuteScalar();
            return o == DBNull.Value ? null : o;
        }
    }
}
