/*
 * Inserts one license row, a product type paired with a GUID string, into the Licenses table. The
 * connection string comes from an environment variable, with a built-in fallback.
 */
using System.Data.SqlClient;
using System.Data;


namespace ReUsableCode.DBManager
{
    public class DBHelper
    {
        // The setting DBHELPER_CONNECTION_STRING (an environment variable) points it elsewhere.
        static string cs = System.Environment.GetEnvironmentVariable("DBHELPER_CONNECTION_STRING")
            ?? @"Data Source =dbhost.example\FenreRel; Database = FenreRelCom; Trusted_Connection=True;";
        public static int AddGuids(int producttype, string guid)
        {
           SqlConnection conn = new SqlConnection(cs);
        SqlCommand cmd = new SqlCommand();
        try
        {
            cmd.Connection = conn;
            cmd.CommandText = "Insert into Licenses (ProductType,License)values(@ProductType,@License)";
            cmd.Parameters.AddWithValue("@ProductType", producttype);
            // A null guid is stored as an empty string rather than sent as a null parameter value.
            cmd.Parameters.AddWithValue("@License", guid ?? string.Empty);
            cmd.CommandType = CommandType.Text;
            conn.Open();
            cmd.ExecuteNonQuery();
        }
        finally
        {
       
            // Closing in finally releases the connection even when Open or the insert throws,
            // while the exception still reaches the caller.
            conn.Close();
        }

        return 0;
        }
    }
}
