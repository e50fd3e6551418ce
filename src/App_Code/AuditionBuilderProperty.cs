/*
 * Looks up rows of the users table in the SQLite database named by the "casting" connection
 * string, by user name and password or by email alone. Both lookups hand their values to Query,
 * which binds them as parameters and fills a new DataTable, so an empty table means no match.
 */
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;

public class AuditionBuilderProperty
{
    public string user_name { get; set; }
    public string password { get; set; }
    public string email_id { get; set; }

    public DataTable UserLoginData(AuditionBuilderProperty ap)
    {
        return Query("SELECT * FROM users WHERE user_name = @p0 AND password = @p1", ap.user_name, ap.password);
    }

    public DataTable CheckEmail(AuditionBuilderProperty ap)
    {
        return Query("SELECT * FROM users WHERE email_id = @p0", ap.email_id);
    }

    DataTable Query(string sql, params string[] values)
    {
        DataTable dt = new DataTable();
        using (SqliteConnection con = new SqliteConnection(ConfigurationManager.ConnectionStrings["casting"].ConnectionString))
        using (SqliteCommand cmd = new SqliteCommand(sql, con))
        {
            // The i-th value binds to @pi, so the SQL must name its parameters @p0, @p1 and so on
            // in the order the values are passed.
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            new SqliteDataAdapter(cmd).Fill(dt);
        }
        return dt;
    }
}
