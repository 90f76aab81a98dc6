/*
 * Prepares an application folder: it grants a user full control over the folder and its contents,
 * replaces one ReportViewer library with the copy that matches the process bitness, and creates
 * the SQLite database file if it is missing. SetAccess runs those steps in order, calling
 * Get64or32 and then iniMyDB. aboutPathInfo must run first, because iniMyDB reads the database
 * folder, file name and table names that it stores in DB_SETTING. The shared my_DB object keeps
 * the resulting database path in db_String.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows.Forms;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
namespace PrilaLio.myClassFun
{
    public class myOther
    {
        /// <summary>
        /// Returns false when a rule change reports failure or when copying the library or making
        /// the database throws; an exception from the access step is swallowed.
        /// </summary>
        public static bool SetAccess(String user, string folder)
        {
            try
            {
                // 添加访问控制到目录
                FileSystemAccessRule rule = new FileSystemAccessRule(
                user,
                FileSystemRights.FullControl,
                InheritanceFlags.None,
                PropagationFlags.NoPropagateInherit,
                AccessControlType.Allow);
                DirectoryInfo dInfo = new DirectoryInfo(folder);
                DirectorySecurity dSecurity = dInfo.GetAccessControl(AccessControlSections.Access);
                bool result;
                // Both rule changes only edit the in-memory security copy. Nothing reaches the
                // directory until SetAccessControl, so an early return leaves the folder unchanged
                // and also skips the library copy and database creation.
                dSecurity.ModifyAccessRule(AccessControlModification.Set, rule, out result);
                if (result == false)
                    return false;
                // The first rule covers the folder itself only, and this inherit-only rule covers
                // the files and subfolders under it, so together they give full control over the
                // whole tree.
                rule = new FileSystemAccessRule(
                    user,
                    FileSystemRights.FullControl,
                    InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                    PropagationFlags.InheritOnly,
                    AccessControlType.Allow);

                dSecurity.ModifyAccessRule(AccessControlModification.Add, rule, out result);
                if (result == false)
                    return false;
                // 将新的的访问控制表应用到目录 
                dInfo.SetAccessControl(dSecurity);
            }
            catch (Exception ex)
            { 
            }

            try
            {
                // The library is placed in the folder passed in, but the database goes to
                // DB_SETTING.MyDB_PATH, which may be a different directory.
                Get64or32(folder);
                iniMyDB();
            }
            catch (Exception ex)
            { 
                return false;
            }
            return true;
        }

        public static void Get64or32(string StartupPath)
        {
            // The existing library is deleted first because the copy below does not overwrite and
            // would throw if the file were still present.
            deleteFile(StartupPath,"Microsoft.ReportViewer.ProcessingObjectModel.dll");
            if (GetBitIs32())
            {
                moveDbFile(Path.Combine(StartupPath, "x86"), StartupPath, "Microsoft.ReportViewer.ProcessingObjectModel.dll");
            }
            else
            {
                moveDbFile(Path.Combine(StartupPath, "x64"), StartupPath, "Microsoft.ReportViewer.ProcessingObjectModel.dll");
            }
        } 
        
        public static bool GetBitIs32()
        {
            // Decided by the running process's bitness, which is the library it can load.
            if (Environment.Is64BitProcess)
                return false;
            else
                return true;
        }

        public static bool moveDbFile(string FromDirectory, string ToDirectory, string Filter)
        {
            bool result = false;
            // A missing source folder gives false. If the folder exists but nothing matches the
            // filter, the result is still true with nothing copied; Get64or32 ignores the result
            // either way.
            if (Directory.Exists(FromDirectory))
            {
                string[] Files = Directory.GetFiles(FromDirectory, Filter);//找到这个目录下的所有文件
                if (!Directory.Exists(ToDirectory))
                {
                    Directory.CreateDirectory(ToDirectory);
                }
                foreach (var item in Files)
                {
                    var file = new FileInfo(item);//获取文件的信息
                    //FileInfo类有一个CopyTo方法来复制文件，第一个参数是目标文件名。把该文件复制到目标位置下。如果不指定覆盖第二个参数true。如果已存在则抛出异常
                    file.CopyTo(Path.Combine(ToDirectory, file.Name));
                }
                result = true;
            }
            return result;
        }

        public static void deleteFile(string FromDirectory, string Filter)
        {
            // Creating the folder when it is missing keeps GetFiles from throwing, so an absent
            // folder just means there is nothing to delete.
            if (!Directory.Exists(FromDirectory))
            {
                Directory.CreateDirectory(FromDirectory);
            }
            string[] Files = Directory.GetFiles(FromDirectory, Filter);//找到这个目录下的所有文件
            foreach (var item in Files)
            {
                var file = new FileInfo(item);//获取文件的信息
                file.Delete();
            }
        }
        /// <summary>
        /// Shared by the class; iniMyDB first sets db_String to the database folder and then to the
        /// full file path.
        /// </summary>
        public static MY_DB my_DB = new MY_DB();

        public static void aboutPathInfo()
        {
            //== 数据库文件路径

            //MyOldDB_PATH 所有的数据文件都放在这个目录里
            DB_SETTING.MyDB_PATH = Path.Combine(Application.StartupPath, "myDB");
            if (!Directory.Exists(DB_SETTING.MyDB_PATH))
            {
                Directory.CreateDirectory(DB_SETTING.MyDB_PATH);
            }

            // These names are passed as the table list when iniMyDB creates a new database.
            DB_SETTING.DB_NAME = "prodigy.db";
            //== 数据引文文件表名
            DB_SETTING.Meter_Info = "Meter_Info";
            DB_SETTING.Profile_Info = "Profile_Info";
            DB_SETTING.User_BG_Target = "User_BG_Target";
            DB_SETTING.User_Comments = "User_Comments";
            DB_SETTING.User_Glucose_Readings = "User_Glucose_Readings";
            DB_SETTING.User_Glucose_Readings_MMOL = "User_Glucose_Readings_MMOL";
            DB_SETTING.User_Meter_Data = "User_Meter_Data";
            DB_SETTING.User_Schedule = "User_Schedule";
        }

        public static bool isOK = false;

        public static Dictionary<string, object> sqliteIndfo = new Dictionary<string, object>();
        public static Dictionary<string, object> sqliteIndfo_mmolQuery = new Dictionary<string, object>();
        public static Dictionary<string, object> dicCondition = new Dictionary<string, object>();

        private static void iniMyDB()
        {
            my_DB.db_String = DB_SETTING.MyDB_PATH;
            if (!Directory.Exists(my_DB.db_String))
            {
                Directory.CreateDirectory(my_DB.db_String);
            }
            my_DB.db_String = Path.Combine(my_DB.db_String, DB_SETTING.DB_NAME);
            // An existing database file is left as it is, so tables are only created on the first
            // run or after the file is removed.
            if (!File.Exists(my_DB.db_String))
            {
                my_DB.creatDB(DB_SETTING.MyDB_PATH, DB_SETTING.DB_NAME, new string[] { 
                DB_SETTING.Meter_Info,
                DB_SETTING.Profile_Info,
                DB_SETTING.User_BG_Target,
                DB_SETTING.User_Comments,
                DB_SETTING.User_Glucose_Readings,
                DB_SETTING.User_Glucose_Readings_MMOL,
                DB_SETTING.User_Meter_Data,
                DB_SETTING.User_Schedule
                });
            }
        }
    }
}
