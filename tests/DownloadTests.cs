/*
 * These tests exercise the text download path end to end. Meter.download feeds a simulated meter
 * dump through the program, and Db reads back what landed in User_Meter_Data and the two glucose
 * tables, one kept in mg/dL and one in mmol/L. getRecords skips the device step and hands framed
 * lines straight to processUSBMeterData.getGlucoseRecords, so slot, unit and culture rules can be
 * checked on their own. The tests pin duplicate handling, Lo and Hi values, time-slot bounds,
 * per-user schedules and re-adding a row missing from one table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using PrilaLio.myClassFun;
using Xunit;

namespace PrilaLio.Tests
{
    [Collection("app")]
    public class DownloadTests : IDisposable
    {
        /// <summary>
        /// xUnit disposes the class after each test, so any form a test left open is closed before
        /// the next test runs.
        /// </summary>
        public void Dispose()
        {
            Ui.closeAll();
        }

        /// <summary>
        /// Wraps the lines between a Glucose heading and leading and trailing control characters,
        /// always for user id 1, then returns only the mg/dL rows of that meter; callers read the
        /// mmol table themselves.
        /// </summary>
        static List<string> getRecords(string meter, params string[] lines)
        {
            new processUSBMeterData().getGlucoseRecords("\x01Glucose\r\n\x02" + string.Join("\r\n", lines) + "\r\n\x03\x04", 1, meter);
            return Db.readings("User_Glucose_Readings", meter);
        }

        [Fact]
        public void downloadStoresEachReadingOnceInBothUnits()
        {
            // The four readings cover plain mg/dL, a value above 255, an mmol/L reading and a Lo
            // reading; 300 is kept as high part 1 and low part 44, since 1*256+44 = 300.
            string[] dump = { Meter.header, Meter.line("1,2024,05,10,08,30,120,mg_dL"), Meter.line("2,2024,05,10,12,15,300,mg_dL"),
                Meter.line("3,2024,05,10,18,45,5.5,mmol_L"), Meter.line("4,2024,05,10,22,05,Lo,mg_dL"), Meter.end };
            Assert.Equal(new[] { "Download OK!" }, Meter.download("Home", dump));

            // Each meter data row keeps month, hour, day and minute in that order, then the
            // reading as high and low parts; the mmol/L and Lo readings are stored as 0 and 0.
            string meterData = "1#AM#2024#05#08#10#30#0#120#mg/dL\n1#AM#2024#05#12#10#15#1#44#mg/dL\n1#AM#2024#05#18#10#45#0#0#mmol/L\n1#AM#2024#05#22#10#05#0#0#mg/dL\n";
            // Each value appears in both tables, converted by a factor of 18. For example, 120
            // mg/dL gives 6.7 mmol/L, 300 gives 16.7 and 5.5 mmol/L gives 99 mg/dL, while Lo keeps
            // its text with 0 as its number.
            string[] mg = { "2024-05-10 08:30:00 BefBreakRead=120 mg/dL 120", "2024-05-10 12:15:00 BefLunRead=300 mg/dL 300",
                "2024-05-10 18:45:00 BefDinnerRead=99 mg/dL  99", "2024-05-10 22:05:00 AfterDinnerRead=Lo mg/dL 0" };
            string[] mmol = { "2024-05-10 08:30:00 BefBreakRead=6.7 mmol/L  6.7", "2024-05-10 12:15:00 BefLunRead=16.7 mmol/L  16.7",
                "2024-05-10 18:45:00 BefDinnerRead=5.5 mmol/L 5.5", "2024-05-10 22:05:00 AfterDinnerRead=Lo mmol/L  0" };
            Assert.Equal(meterData, Db.meterData("Home"));
            Assert.Equal(mg, Db.readings("User_Glucose_Readings", "Home"));
            Assert.Equal(mmol, Db.readings("User_Glucose_Readings_MMOL", "Home"));
            // The Unit column holds the unit the meter reported for each reading, not the unit of
            // the table.
            Assert.Equal("mg/dL\nmg/dL\nmmol/L\nmg/dL\n", Db.text("select Unit from User_Glucose_Readings where MeterName = 'Home' order by id"));

            // A second identical download must still report success and leave every table
            // unchanged, so no reading is stored twice.
            Assert.Equal(new[] { "Download OK!" }, Meter.download("Home", dump));
            Assert.Equal(meterData, Db.meterData("Home"));
            Assert.Equal(mg, Db.readings("User_Glucose_Readings", "Home"));
            Assert.Equal(mmol, Db.readings("User_Glucose_Readings_MMOL", "Home"));
        }

        [Fact]
        public void downloadTellsOfAMissingMeterOrAWrongHeader()
        {
            // Pointing the report source at a path that does not exist leaves no meter to read,
            // which must give the not-connected message.
            Environment.SetEnvironmentVariable("USBHID_REPORTS", "/nonexistent/reports.txt");
            Assert.Equal(new[] { "Your meter is not connected. Please connect it and try again" }, Meter.download("Gone"));
            // A dump that lacks the header line is refused with its own message.
            Assert.Equal(new[] { "Header incorrect!" }, Meter.download("Bad", Meter.line("1,2024,05,10,08,30,120,mg_dL"), Meter.end));
        }

        [Fact]
        public void hiIsStoredAsZeroInBothUnits()
        {
            // Hi is stored as 0 in meter data and in both tables, and unlike Lo its reading text
            // becomes 0 as well.
            getRecords("Hi", "1,2024,05,10,07,00,Hi,mmol_L");
            Assert.Equal("1#AM#2024#05#07#10#00#0#0#mmol/L\n", Db.meterData("Hi"));
            Assert.Equal(new[] { "2024-05-10 07:00:00 BefBreakRead=0 mg/dL  0" }, Db.readings("User_Glucose_Readings", "Hi"));
            Assert.Equal(new[] { "2024-05-10 07:00:00 BefBreakRead=0 mmol/L 0" }, Db.readings("User_Glucose_Readings_MMOL", "Hi"));
        }

        [Fact]
        public void defaultSlotsTakeTheirUpperBoundAndLeaveTheRestToNight()
        {
            // The default slots end at 09:00 for before breakfast, 14:00 for before lunch and
            // 23:00 for after dinner, each bound inclusive. 05:00 and 23:01 fall in no slot and
            // become Night.
            Assert.Equal(new[] { "2024-05-10 05:00:00 Night=90 mg/dL 90", "2024-05-10 09:00:00 BefBreakRead=91 mg/dL 91",
                "2024-05-10 14:00:00 BefLunRead=92 mg/dL 92", "2024-05-10 23:00:00 AfterDinnerRead=93 mg/dL 93", "2024-05-10 23:01:00 Night=94 mg/dL 94" },
                getRecords("Bounds", "1,2024,05,10,05,00,90,mg_dL", "2,2024,05,10,09,00,91,mg_dL", "3,2024,05,10,14,00,92,mg_dL",
                    "4,2024,05,10,23,00,93,mg_dL", "5,2024,05,10,23,01,94,mg_dL"));
        }

        [Fact]
        public void slotsFollowTheUsersSchedule()
        {
            Db.addUser("sched", "x", "", "");
            // The new user's id is read back because the schedule row must be keyed to it.
            int uid = int.Parse(Db.text("select userId from Profile_Info where Username = 'sched'").Trim());
            myOther.my_DB.insertData("User_Schedule", new Dictionary<string, object> { { "userId", uid },
                { "BeforeBreakfast", "06:00:00" }, { "AfterBreakfast", "07:00:00" }, { "BeforeLunch", "12:00:00" }, { "AfterLunch", "13:00:00" },
                { "BeforeDinner", "18:00:00" }, { "AfterDinner", "19:00:00" }, { "Night", "21:00:00" } });
            // These lines go in without the Glucose framing and under the new user's id, so slots
            // come from User_Schedule. 06:30 lies between 06:00 and 07:00 and is before breakfast,
            // 08:00 is after breakfast and 20:00 is after dinner.
            new processUSBMeterData().getGlucoseRecords("1,2024,05,10,06,30,100,mg_dL\r\n2,2024,05,10,08,00,101,mg_dL\r\n3,2024,05,10,20,00,102,mg_dL\r\n", uid, "Sched");
            Assert.Equal(new[] { "2024-05-10 06:30:00 BefBreakRead=100 mg/dL 100", "2024-05-10 08:00:00 AfterBreakRead=101 mg/dL 101",
                "2024-05-10 20:00:00 AfterDinnerRead=102 mg/dL 102" }, Db.readings("User_Glucose_Readings", "Sched"));
        }

        [Fact]
        public void aDotDecimalMmolReadingKeepsItsValueUnderACommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so the reading must still come out as
            // 99 mg/dL, which means "5.5" has to be parsed apart from the thread culture. The old
            // culture is restored in finally so later tests are not affected.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try { getRecords("Comma", "1,2024,05,10,18,45,5.5,mmol_L"); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
            Assert.Equal(new[] { "2024-05-10 18:45:00 BefDinnerRead=99 mg/dL  99" }, Db.readings("User_Glucose_Readings", "Comma"));
        }

        [Fact]
        public void aReadingMissingFromOneTableIsAddedThereAlone()
        {
            getRecords("Half", "1,2024,05,10,10,00,150,mg_dL");
            // Only the mmol rows are removed before the second download. The mg row and the meter
            // data row must stay single, while the missing mmol row (150 / 18 = 8.3) is added
            // back.
            myOther.my_DB.deleteData("User_Glucose_Readings_MMOL", "MeterName = 'Half'");
            Assert.Empty(Db.readings("User_Glucose_Readings_MMOL", "Half"));
            getRecords("Half", "1,2024,05,10,10,00,150,mg_dL");
            Assert.Single(Db.readings("User_Glucose_Readings", "Half"));
            Assert.Equal(new[] { "2024-05-10 10:00:00 AfterBreakRead=8.3 mmol/L  8.3" }, Db.readings("User_Glucose_Readings_MMOL", "Half"));
            Assert.Single(Db.text("select id from User_Meter_Data where MeterName = 'Half'").Trim().Split('\n'));
        }
    }
}
