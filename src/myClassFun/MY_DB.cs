/*
 * Creates a SQLite database file and its tables from a fixed set of schemas, then runs inserts,
 * selects, updates and deletes against that same file. The path is built once by creatDB into
 * db_String, and every other method opens a fresh connection from "data source=" + db_String for
 * each call, so creatDB (or a direct set of db_String) has to come first. Table creation happens
 * only when the database file does not exist yet. Most methods catch exceptions and report failure
 * through a false, -1 or empty result. selectData with a dictionary, the two-argument upLoadData,
 * deleteData, DeleteSeleteItem and DeleteLang let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace PrilaLio.myClassFun
{
    /// <summary>
    /// Holds no open connection between calls; each public method opens, uses and closes its own
    /// SQLiteConnection, so instances only share the db_String path and the static lock.
    /// </summary>
    public class MY_DB
    {
        /// <summary>
        /// Full path of the database file, set by iniDbName as Path.Combine(filePath, db_Name);
        /// every connection string in the class is built from it.
        /// </summary>
        public string db_String { get; set; }
        /// <summary>
        /// Static, so one lock object is shared by every MY_DB instance in the process; runConnect
        /// is the only method that locks on it.
        /// </summary>
        private static readonly Object obj = new Object();

        /// <summary>
        /// Takes several table names at once; any exception from directory creation or path
        /// combining is caught here, leaving db_String unchanged if iniDbName failed before
        /// assigning it.
        /// </summary>
        public void creatDB(string filePath, string db_Name, string[] myTableArray)
        {
            try
            {
                // Must run before iniDB, because iniDB checks and connects to the path stored in
                // db_String by this call.
                iniDbName(filePath, db_Name);
                iniDB(myTableArray);
            }
            catch (Exception ex)
            {
                string xx = ex.ToString();
            }
        }

        /// <summary>
        /// Same steps as the array overload but creates at most one table, the one named by the
        /// single string.
        /// </summary>
        public void creatDB(string filePath, string db_Name, string myTableArray)
        {
            try
            {
                iniDbName(filePath, db_Name);
                iniDB(myTableArray);
            }
            catch (Exception ex)
            {
                string xx = ex.ToString();
            }
        }
        // set data base name and path
        private void iniDbName(string filePath, string db_Name)
        {
            // create directory if path not found
            if (!Directory.Exists(filePath))
            {
                // Directory.CreateDirectory also creates any missing parent folders, so a nested
                // filePath works even if none of its levels exist yet.
                Directory.CreateDirectory(filePath);
            }
            // join them together
            db_String = Path.Combine(filePath, db_Name);
        }

        // create database and tables in given path
        private void iniDB(string[] myTableString)
        {
            // The File.Exists check has to come before TestConnection, because opening a SQLite
            // connection to a missing file creates the file; after that the file exists and a
            // second call skips table creation entirely, so table names passed for an already
            // existing database are never added.
            try
            {
                // if no file
                if (!File.Exists(db_String))
                {
                    // check connection
                    if (TestConnection("data source=" + db_String))
                    {
                        // connect, create db
                        using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
                        {
                            // One command object is bound to the open connection and handed to
                            // SQLiteHelper, which issues every CREATE TABLE through it.
                            using (SQLiteCommand cmd = new SQLiteCommand())
                            {
                                cmd.Connection = conn;
                                conn.Open();
                                SQLiteHelper sh = new SQLiteHelper(cmd);
                                // Each name gets its own createTable call with a one-element
                                // array, so an exception while building one table is caught inside
                                // that call and the remaining names are still created. For
                                // {"Meter_Info", "", "User_Schedule"} the empty entry is skipped
                                // by createTable and the other two are built.
                                foreach (string item in myTableString)
                                    createTable(sh, new string[] { item });

                                conn.Close();
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {

                string xx = ex.ToString();
            }
        }

        /// <summary>
        /// Single-table version of iniDB with the same rule: nothing happens unless the database
        /// file is missing before this call.
        /// </summary>
        private void iniDB(string TABLE_PROCESS_SET)
        {
            try
            {
                // if no file
                if (!File.Exists(db_String))
                {
                    // check connection
                    if (TestConnection("data source=" + db_String))
                    {
                        // connect, create db
                        using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
                        {
                            using (SQLiteCommand cmd = new SQLiteCommand())
                            {
                                cmd.Connection = conn;
                                conn.Open();

                                SQLiteHelper sh = new SQLiteHelper(cmd);

                                // Wraps the single name in an array because createTable only
                                // accepts arrays.
                                createTable(sh, new string[] { TABLE_PROCESS_SET });

                                conn.Close();
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {

                string xx = ex.ToString();
            }
        }

        // test connection
        public bool TestConnection(string db_String)
        {
            // Returns true when the connection can be opened and closed, false on any exception.
            // With SQLite, a successful open of a new path leaves an empty database file behind.
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(db_String))
                {
                    conn.Open();
                    conn.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs CommandString as a non-query and returns true only when ExecuteNonQuery reports
        /// more than zero affected rows; statements that change no rows, and any exception, give
        /// false.
        /// </summary>
        public bool runConnect(string CommandString)
        {
            bool ok = false;
            int result = 0;
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(CommandString, conn))
                    {
                        // The lock covers only the execution, not the open or close, so executions
                        // through runConnect from different threads and instances run one at a
                        // time.
                        lock (obj)
                            result = cmd.ExecuteNonQuery();
                        if (result > 0)
                        {
                            ok = true;
                        }
                        conn.Close();
                    }

                }
            }
            catch (Exception ex)
            {
                string xx = ex.ToString();
            }
            return ok;
        }

        public void testDD(string tableName)
        {
            using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();
                    conn.Close();
                }
            }
        }

        // create Table
        private void createTable(SQLiteHelper sh, string[] tableNames)
        {
            // An exception on any table stops the loop over the remaining names in this array;
            // iniDB avoids that by passing one name per call.
            try
            {
                foreach (string tableName in tableNames)
                {
                    // Empty names are skipped, so no table is created for "".
                    if (tableName.Length > 0)
                    {
                        //1. creat table ------------------

                        SQLiteTable tb = new SQLiteTable(tableName);

                        // Names that match no case leave tb with no columns before it reaches
                        // sh.CreateTable. Matching is exact and case-sensitive, so "meter_info"
                        // falls through to that path too.
                        switch (tableName)
                        {
                            // Meter_Info links each meter row to a profile through its userId
                            // integer column.
                            case "Meter_Info":
                                tb.Columns.Add(new SQLiteColumn("id", ColType.Integer, true, true, true, ""));
                                tb.Columns.Add(new SQLiteColumn("MeterType", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("SerialNumber", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("MeterName", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("BgUnit", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("userId", ColType.Integer));
                                break;

                            // Profile_Info uses userId as its first column, the same name the
                            // other tables use for their user link; apart from DateOfBirth, every
                            // other column is stored as Text.
                            case "Profile_Info":
                                tb.Columns.Add(new SQLiteColumn("userId", ColType.Integer, true, true, true, ""));
                                tb.Columns.Add(new SQLiteColumn("FirstName", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("LastName", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("MiddleName", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Suffix", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("StreetAddress", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("City", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("State", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Country", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Zip", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Phone", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Email", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("DateOfBirth", ColType.DateTime));
                                tb.Columns.Add(new SQLiteColumn("ActivityLevel", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Gender", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Smoker", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Weight", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Height", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("TypeOfDiabetes", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("BgTests", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Username", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Password", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("SecurityQuestion", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Answer", ColType.Text));
                                break;

                            // Min and Max columns come in pairs for each time slot, stored as
                            // Text, so any numeric comparison has to convert them after reading.
                            case "User_BG_Target":
                                tb.Columns.Add(new SQLiteColumn("id", ColType.Integer, true, true, true, ""));
                                tb.Columns.Add(new SQLiteColumn("userId", ColType.Integer, false, false, true, ""));
                                tb.Columns.Add(new SQLiteColumn("MinBeforeBreakfast", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("MaxBeforeBreakfast", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("MinAfterbreakfast", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("MaxAfterBreakfast", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("MinBeforeLunch", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("MaxBeforeLunch", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("MinAfterLunch", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("MaxAfterLunch", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("MinBeforeDinner", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("MaxBeforeDinner", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("MinAfterDinner", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("MaxAfterDinner", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("MinNight", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("MaxNight", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Unit", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("AvgTarget", ColType.Text));
                                break;

                            case "User_Comments":
                                tb.Columns.Add(new SQLiteColumn("id", ColType.Integer, true, true, true, ""));
                                tb.Columns.Add(new SQLiteColumn("Date", ColType.DateTime, false, false, true, ""));
                                tb.Columns.Add(new SQLiteColumn("userId", ColType.Integer, false, false, true, ""));
                                tb.Columns.Add(new SQLiteColumn("Comments", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("MeterName", ColType.Text));
                                break;

                            // User_Glucose_Readings and User_Glucose_Readings_MMOL get identical
                            // column lists; only the table name differs. Reading is the only Float
                            // column, and the per-slot values are Text.
                            case "User_Glucose_Readings":
                                tb.Columns.Add(new SQLiteColumn("id", ColType.Integer, true, true, true, ""));
                                tb.Columns.Add(new SQLiteColumn("userId", ColType.Integer, false, false, true, ""));
                                tb.Columns.Add(new SQLiteColumn("MeterName", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Date", ColType.DateTime));
                                tb.Columns.Add(new SQLiteColumn("BefBreakRead", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("AfterBreakRead", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("BefLunRead", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("AfterLunRead", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("BefDinnerRead", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("AfterDinnerRead", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Night", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Reading", ColType.Float));
                                tb.Columns.Add(new SQLiteColumn("Unit", ColType.Text));
                                break;

                            case "User_Glucose_Readings_MMOL":

                                tb.Columns.Add(new SQLiteColumn("id", ColType.Integer, true, true, true, ""));
                                tb.Columns.Add(new SQLiteColumn("userId", ColType.Integer, false, false, true, ""));
                                tb.Columns.Add(new SQLiteColumn("MeterName", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Date", ColType.DateTime));
                                tb.Columns.Add(new SQLiteColumn("BefBreakRead", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("AfterBreakRead", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("BefLunRead", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("AfterLunRead", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("BefDinnerRead", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("AfterDinnerRead", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Night", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Reading", ColType.Float));
                                tb.Columns.Add(new SQLiteColumn("Unit", ColType.Text));
                                break;

                            // User_Meter_Data keeps each date and time part as a separate Text
                            // column, and the glucose value as separate high and low byte columns.
                            case "User_Meter_Data":
                                tb.Columns.Add(new SQLiteColumn("id", ColType.Integer, true, true, true, ""));
                                tb.Columns.Add(new SQLiteColumn("userId", ColType.Integer, false, false, true, ""));
                                tb.Columns.Add(new SQLiteColumn("MeterName", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Merediem", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Year", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Month", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Hour", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Day", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Minute", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("GlucoseHighByte", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("GlucoseLowByte", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Unit", ColType.Text));
                                break;

                            // User_Schedule keeps one Text column per time slot, using the same
                            // slot names as the target and reading tables.
                            case "User_Schedule":
                                tb.Columns.Add(new SQLiteColumn("id", ColType.Integer, true, true, true, ""));
                                tb.Columns.Add(new SQLiteColumn("userId", ColType.Integer, false, false, true, ""));
                                tb.Columns.Add(new SQLiteColumn("BeforeBreakfast", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("AfterBreakfast", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("BeforeLunch", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("AfterLunch", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("BeforeDinner", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("AfterDinner", ColType.Text));
                                tb.Columns.Add(new SQLiteColumn("Night", ColType.Text));
                                break;


                        }
                        // Called for every non-empty name, including names that matched no case.
                        sh.CreateTable(tb);
                    }
                }
            }
            catch (Exception ex)
            {
                string xx = ex.ToString();
            }
        }

        // INSERT DATA INTO TABLE
        public bool insertData(string tableName, Dictionary<string, object> dic)
        {
            // Returns true only if SQLiteHelper.Insert finishes without throwing; a failed open or
            // insert leaves ok false.
            bool ok = false;
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        cmd.Connection = conn;
                        conn.Open();
                        SQLiteHelper sh = new SQLiteHelper(cmd);
                        // The keys and values of dic are handed to SQLiteHelper.Insert for the row
                        // written into tableName.
                        sh.Insert(tableName, dic);
                        ok = true;
                        conn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                string xx = ex.ToString();
            }
            return ok;
        }

        /// <summary>
        /// No try block here, unlike the one-argument overload: a failed open or query throws to
        /// the caller instead of returning an empty table.
        /// </summary>
        public DataTable selectData(string connString, Dictionary<string, object> dic)
        {
            DataTable dt = new DataTable();

            using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();
                    SQLiteHelper sh = new SQLiteHelper(cmd);
                    // connString goes to sh.Select as its first argument together with dic; the
                    // DataTable made above is replaced by whatever Select returns.
                    dt = sh.Select(connString, dic);
                    conn.Close();
                }
            }
            return dt;
        }


        /// <summary>
        /// On any exception the method returns the empty DataTable created at its start, so callers
        /// cannot tell a failure from an empty result by the return value.
        /// </summary>
        public DataTable selectData(string connString)
        {
            DataTable dt = new DataTable();
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        cmd.Connection = conn;
                        conn.Open();
                        SQLiteHelper sh = new SQLiteHelper(cmd);
                        dt = sh.Select(connString);
                        conn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                string xx = ex.ToString();
            }
            return dt;
        }

        /// <summary>
        /// Writes each field of each row to the console, one value per line, and returns the
        /// StringBuilder it created, which nothing appends to.
        /// </summary>
        public System.Text.StringBuilder selectSQL_CodeTest(string connString)
        {
            System.Text.StringBuilder dtStr = new System.Text.StringBuilder("");
            using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(connString, conn))
                {
                    cmd.Connection = conn;
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {

                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                Console.WriteLine(reader[i].ToString());
                            }
                        }
                    }
                    conn.Close();
                }
            }


            return dtStr;
        }

        /// <summary>
        /// Returns true when the query in connString yields at least one row, without reading any
        /// values; a query error also returns false.
        /// </summary>
        public bool checkDuplicate(string connString)
        {
            bool ok = false;
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(connString, conn))
                    {
                        cmd.Connection = conn;
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.HasRows)
                            {
                                ok = true;
                            }
                        }
                        conn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                string xx = ex.ToString();
            }
            return ok;
        }


        /// <summary>
        /// On success question and answer receive the first and second field of a row, both
        /// lowercased; otherwise they keep the caller's values.
        /// </summary>
        public bool checkDuplicate(string connString, ref string question, ref string answer)
        {
            bool ok = false;
            try
            {
                // li is declared outside the row loop and never cleared, so it keeps growing
                // across rows.
                List<string> li = new List<string>();
                using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(connString, conn))
                    {
                        cmd.Connection = conn;
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // A failure while reading one field is caught here, so the Count
                                // check below still runs for that row.
                                try
                                {
                                    for (int i = 0; i < reader.FieldCount; i++)
                                    {
                                        li.Add(reader[i].ToString());
                                    }
                                }
                                catch (Exception ex)
                                {
                                    string a = "";
                                }

                                // With a query returning two columns, li holds 2 entries after the
                                // first row and 4 after the second, so only the first row sets
                                // question and answer. A one-column query reaches 2 after its
                                // second row, and that row's reader[1] then throws, which the
                                // outer catch turns into whatever ok was at that point.
                                if (li.Count == 2)
                                {
                                    ok = true;
                                    // Lowercasing both values here means any later comparison
                                    // against them has to lowercase its own input to match.
                                    question = reader[0].ToString().ToLower();
                                    answer = reader[1].ToString().ToLower();
                                }
                            }
                        }
                        conn.Close();
                    }

                }
            }
            catch (Exception ex)
            {
                string xx = ex.ToString();
            }
            return ok;
        }

        /// <summary>
        /// Returns every row as one line, with fields joined by '#' and each line ending in '\n'. A
        /// row (3, "abc", 5.5) becomes "3#abc#5.5\n". Any exception returns whatever text was built
        /// up to that point.
        /// </summary>
        public System.Text.StringBuilder selectSQL_Code(string connString)
        {
            System.Text.StringBuilder dtStr = new System.Text.StringBuilder("");
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(connString, conn))
                    {
                        cmd.Connection = conn;
                        conn.Open();
                        // The using without braces covers the whole while loop, so the reader is
                        // disposed after the last row, before conn.Close.
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        while (reader.Read())
                        {
                            // A failure inside one row is caught here, so reading continues with
                            // the next row; text already appended for the failed row stays in the
                            // result.
                            try
                            {
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    dtStr.Append(reader[i].ToString() + "#");

                                }
                                // Removes the '#' added after the last field, so "3#abc#" becomes
                                // "3#abc" before the newline is appended.
                                dtStr.Remove(dtStr.ToString().Length - 1, 1);
                                dtStr.Append('\n');
                            }
                            catch (Exception ex)
                            {
                                string xx = "";
                            }
                        }
                        conn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return dtStr;
        }

        // upLoad Data
        public bool upLoadData(string tableName, Dictionary<string, object> dicData, string name, object value)
        {
            // Passes a single column name and value to sh.Update as the row condition; returns
            // true only if the update finishes without throwing, whatever number of rows it
            // changed.
            bool ok = false;
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        cmd.Connection = conn;
                        conn.Open();
                        SQLiteHelper sh = new SQLiteHelper(cmd);
                        sh.Update(tableName, dicData, name, value);
                        conn.Close();
                        ok = true;
                    }
                }
            }
            catch (Exception ex)
            {
                string xx = ex.ToString();
            }
            return ok;
        }

        /// <summary>
        /// Passes an empty condition dictionary to sh.Update, and has no try block, so any failure
        /// reaches the caller.
        /// </summary>
        public void upLoadData(string tableName, Dictionary<string, object> dicData)
        {
            Dictionary<string, object> dicCondition = new Dictionary<string, object>();
            using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();
                    SQLiteHelper sh = new SQLiteHelper(cmd);
                    sh.Update(tableName, dicData, dicCondition);
                    conn.Close();
                }
            }

        }



        // upLoad Data
        public bool upLoadData(string tableName, Dictionary<string, object> dicData, Dictionary<string, object> dicCondition)
        {
            // Same as the name/value overload, but the condition columns and values come from
            // dicCondition.
            bool ok = false;
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        cmd.Connection = conn;
                        conn.Open();
                        SQLiteHelper sh = new SQLiteHelper(cmd);
                        sh.Update(tableName, dicData, dicCondition);
                        conn.Close();
                        ok = true;
                    }
                }
            }
            catch (Exception ex)
            {
                string xx = ex.ToString();
            }
            return ok;
        }
        // delete Data
        public void deleteData(string tableName, string connString)
        {
            // Appends connString after WHERE without change. deleteData("User_Comments", "id = 3")
            // runs "DELETE FROM User_Comments WHERE id = 3". No try block, so errors reach the
            // caller.
            using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
            {

                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append("DELETE FROM " + tableName);
                    sb.Append(" WHERE ");
                    sb.Append(connString);
                    cmd.CommandText = sb.ToString();
                    cmd.Prepare();
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }
            }

        }

        #region Delete Quote String and Column Value
        // DELETE Quote string 
        public int DeleteCommandText(string CommandText)
        {
            // Returns the affected-row count, or -1 if opening, preparing or executing the command
            // fails.
            int result = -1;
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(conn))
                    {
                        cmd.CommandText = CommandText;
                        cmd.Prepare();
                        // Only a SQLiteException from execution is caught here; any other
                        // exception goes to the outer catch, and -1 is returned either way.
                        try
                        {
                            result = cmd.ExecuteNonQuery();
                        }
                        catch (SQLiteException ex)
                        {
                            string xx = ex.ToString();
                        }
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                string xx = ex.ToString();
            }
            return result;

        }

        // deleted column key word
        public int DeleteSeleteItem(string tableName, string colName, object colvalue)
        {
            // Deletes the rows where colName equals colvalue and returns the count deleted, or -1
            // if execution throws a SQLiteException. A failure to open the connection reaches the
            // caller.
            int result = -1;
            using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(conn))
                {
                    // Only the value is passed as a parameter; tableName and colName go into the
                    // text unchanged. ("Meter_Info", "id", 5) gives "DELETE FROM Meter_Info WHERE
                    // id = @V", with @V bound to 5.
                    cmd.CommandText = "DELETE FROM " + tableName + " WHERE " + colName + " = @V";
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@V", colvalue));
                    try
                    {
                        result = cmd.ExecuteNonQuery();
                    }
                    catch (SQLiteException ex)
                    {
                        string xx = ex.ToString();
                    }
                }
                conn.Close();
            }
            return result;

        }


        // deleted col and tableName
        public int DeleteLang(string tableName, string index)
        {
            // Deletes from tableName the rows whose ITEMS_INDEX equals index. The column name is
            // fixed in the SQL, and index is always bound as a string.
            int result = -1;
            using (SQLiteConnection conn = new SQLiteConnection("data source=" + db_String + ";"))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(conn))
                {
                    // Returns the delete count, or -1 when execution throws a SQLiteException;
                    // open failures are not caught and reach the caller.
                    cmd.CommandText = "DELETE FROM " + tableName + " WHERE ITEMS_INDEX = @I";
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@I", index));
                    try
                    {
                        result = cmd.ExecuteNonQuery();
                    }
                    catch (SQLiteException ex)
                    {
                        int xx = 0;
                    }
                }
                conn.Close();
            }
            return result;
        }
        #endregion
    }
}
