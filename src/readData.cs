/*
 * Runs a caller-supplied SQL query against the SQL Server connection string named
 * "localConnectionString" in the configuration and turns the result into text, one line per row
 * with fields joined by '#'. Each call opens and closes its own connection.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using System.Data.SQLite;
using System.Configuration;
using System.Diagnostics;

namespace PrilaLio
{
    class ReadData
    {
        /// <summary>
        /// The connection string is read when the instance is created, so a missing configuration
        /// entry makes construction fail.
        /// </summary>
        private string conStr = ConfigurationManager.ConnectionStrings["localConnectionString"].ConnectionString;
        private bool checkDuplicate = false;
        private bool duplicate = false;
        

        public ReadData()
        {

        }

        /// <summary>
        /// A result of rows (1, "a") and (2, "b") becomes "1#a\n2#b\n"; a query with no rows gives
        /// an empty builder.
        /// </summary>
        public StringBuilder select(string query)
        {

            StringBuilder sb = new StringBuilder("");

            SqlConnection connection = new SqlConnection(conStr);
            SqlCommand command = new SqlCommand(query, connection);
            SqlDataReader reader = null;

            try
            {
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }

                reader = command.ExecuteReader();

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // A database null reads as DBNull, whose text is an empty string.
                            sb.Append(reader[i].ToString() + "#");
                        }
                        // Drops the '#' left after the last field, so "1#a#" becomes "1#a".
                        sb.Remove((sb.ToString().Length) - 1, 1);
                        sb.Append('\n');
                    }
                }

               



            }
            catch (Exception e)
            {
                // Logged and passed on, so a failure is not taken for no rows or for all of them.
                Debug.WriteLine(e.Message);
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the connection is always released.
                connection.Close();
                connection.Dispose();
            }

            return sb;
        }
    }
}
