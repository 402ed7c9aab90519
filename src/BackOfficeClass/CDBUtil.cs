/*
 * Opens MySQL connections from the configured connection string, then runs queries on the open
 * connection the caller passes in: List fills a DataTable and sqlExecute returns the affected-row
 * count.
 */
using System.Data;
using MySql.Data.MySqlClient;
using BackOfficeClass.Configuration;

namespace POSMySQL.POSControl
{
    public class CDBUtil
    {
        public MySqlConnection EstablishConnection()
        {
            MySqlConnection conn = new MySqlConnection(CConfiguration.ConnectionString);
            // The connection is returned already open, and the caller is left to close it.
            conn.Open();
            return conn;
        }

        public DataTable List(string query, MySqlConnection conn)
        {
            DataTable dt = new DataTable();
            new MySqlDataAdapter(query, conn).Fill(dt);
            return dt;
        }

        public int sqlExecute(string query, MySqlConnection conn)
        {
            return new MySqlCommand(query, conn).ExecuteNonQuery();
        }
    }
}
