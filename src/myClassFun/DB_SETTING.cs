/*
 * Holds shared static settings as plain auto-properties with no logic, so every caller in the
 * process reads and writes the same values.
 */
using System;
using System.Windows.Forms;
using System.Data.SQLite;

namespace PrilaLio.myClassFun
{
    public class DB_SETTING
    {
        /// <summary>
        /// Starts as false, and the two strings below start as null, until some caller assigns
        /// them.
        /// </summary>
        public static bool IS_FIND_DB_DLL { set; get; }
        public static string MyDB_PATH { set; get; }
        public static string DB_NAME { set; get; }

        /// <summary>
        /// None of these strings has an initializer, so each stays null until some code sets it.
        /// </summary>
        public static String Meter_Info { set; get; }
        public static String Profile_Info { set; get; }
        public static String User_BG_Target { set; get; }
        public static String User_Comments { set; get; }
        public static String User_Glucose_Readings { set; get; }
        public static String User_Glucose_Readings_MMOL { set; get; }
        public static String User_Meter_Data { set; get; }
        public static String User_Schedule { set; get; }

    }
}
