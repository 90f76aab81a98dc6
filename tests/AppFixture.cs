using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PrilaLio.myClassFun;
using Xunit;

namespace PrilaLio.Tests
{
    /// <summary>
    /// Starts the program's database the way Program.Main does, on a new file, and puts in the
    /// profiles and meters that nothing in the program creates.
    /// </summary>
    public class AppFixture
    {
        public AppFixture()
        {
            string db = Path.Combine(Application.StartupPath, "myDB", "prodigy.db");
            if (File.Exists(db)) File.Delete(db);
            myOther.aboutPathInfo();
            myOther.SetAccess(Environment.UserName, Application.StartupPath);

            Db.addUser("ann", "secret", "What is your mother:s maiden name?", "Smith");
            Db.addMeter(1, "Kitchen", "Autocode", "mg/dL");
            Db.addMeter(1, "Travel", "Voice", "mmol/L");
            Db.addUser("bob", "old", "What is your father:s middle name?", "Lee");
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    static class Db
    {
        static readonly string[] slots = { "BefBreakRead", "AfterBreakRead", "BefLunRead", "AfterLunRead", "BefDinnerRead", "AfterDinnerRead", "Night" };

        public static void addUser(string user, string password, string question, string answer)
        {
            myOther.my_DB.insertData("Profile_Info", new Dictionary<string, object> {
                { "FirstName", "Ann" }, { "LastName", "Lee" }, { "Zip", "12345" }, { "DateOfBirth", "1980-04-12" },
                { "Username", user }, { "Password", password }, { "SecurityQuestion", question }, { "Answer", answer } });
        }

        public static void addMeter(int uid, string name, string type, string unit)
        {
            myOther.my_DB.insertData("Meter_Info", new Dictionary<string, object> {
                { "userId", uid }, { "MeterName", name }, { "MeterType", type }, { "BgUnit", unit } });
        }

        public static string text(string sql)
        {
            return myOther.my_DB.selectSQL_Code(sql).ToString();
        }

        /// <summary>
        /// Each reading row of a meter as "date slot=text reading".
        /// </summary>
        public static List<string> readings(string table, string meter)
        {
            return text("select " + string.Join(", ", slots) + ", Reading, Date || '' from " + table + " where MeterName = '" + meter + "' order by id")
                .Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Split('#'))
                .Select(f => { int s = Array.FindIndex(f, v => v != ""); return f[8] + " " + slots[s] + "=" + f[s] + " " + f[7]; })
                .ToList();
        }

        public static string meterData(string meter)
        {
            return text("select userId, Merediem, Year, Month, Hour, Day, Minute, GlucoseHighByte, GlucoseLowByte, Unit from User_Meter_Data where MeterName = '" + meter + "' order by id");
        }
    }

    /// <summary>
    /// Writes the report file of the meter stand-in: one input report a line, two length bytes
    /// and then the payload, in hex.
    /// </summary>
    static class Meter
    {
        public static readonly string header = report(Encoding.ASCII.GetBytes("\x01Glucose\r\n\x02"));
        public static readonly string end = report(0x03, 0x04);

        public static string report(params byte[] payload)
        {
            return string.Join(" ", new[] { (byte)(payload.Length >> 8), (byte)payload.Length }.Concat(payload).Select(b => b.ToString("X2")));
        }

        public static string line(string text)
        {
            return report(Encoding.ASCII.GetBytes(text + "\r\n"));
        }

        public static void connect(params string[] reports)
        {
            string path = Path.Combine(Path.GetTempPath(), "prilalio-reports.txt");
            File.WriteAllLines(path, reports);
            Environment.SetEnvironmentVariable("USBHID_REPORTS", path);
        }

        /// <summary>
        /// Presses Download on the home page of user 1 with the given meter, the stand-in answering
        /// with these reports; returns the messages shown.
        /// </summary>
        public static List<string> download(string meter, params string[] reports)
        {
            if (reports.Length > 0) connect(reports);
            HomePage home = new HomePage();
            home.setUserInfo(1, "Ann", "Lee", "12345", new DateTime(1980, 4, 12), meter, "mg/dL", "Autocode");
            home.Show();
            return Ui.messages(() => Ui.find<Button>(home, "downloadBtn").PerformClick());
        }
    }
}
