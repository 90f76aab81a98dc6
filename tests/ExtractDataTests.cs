/*
 * These tests exercise the binary download path. Each test builds simulated reports with
 * Meter.report: a head report, a count report, six-byte records and the end marker, and then
 * checks what Meter.download stores. Each record carries a date, AM/PM and a reading split into a
 * high and a low byte, and it is written to meter data and to both glucose tables. The tests pin
 * repeat downloads, the two head forms, twelve o'clock, Hi readings, and refusal of the whole
 * packet when a record or an insert fails or the count exceeds 120.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaLio.myClassFun;
using Xunit;

namespace PrilaLio.Tests
{
    [Collection("app")]
    public class ExtractDataTests : IDisposable
    {
        /// <summary>
        /// This is the message expected whenever a packet is refused.
        /// </summary>
        const string failed = "Download failed! The meter's data could not be imported";
        /// <summary>
        /// The two head reports differ only in their bytes, and the tests expect either one to
        /// start a download.
        /// </summary>
        static readonly string forwardHead = Meter.report(0xFA, 0x5A, 0xF1, 0xF2, 0xFA, 0x5A, 0xF3, 0xF4);
        static readonly string backwardHead = Meter.report(0xF5, 0xA5, 0xF5, 0xF6, 0xF5, 0xA5, 0xF7, 0xF8);

        public void Dispose()
        {
            Ui.closeAll();
        }

        // One 6-byte record of 2024: AM/PM and year, month and hour, day, minute, reading high and low.
        static string rec(bool pm, int month, int hour, int day, int minute, int high, int low)
        {
            // The second byte packs the month into its high four bits and the hour into its low
            // four; for example, month 5 and hour 3 give 0x53.
            return Meter.report((byte)((pm ? 0x80 : 0) | 24), (byte)(month << 4 | hour), (byte)day, (byte)minute, (byte)high, (byte)low);
        }

        static string[] packet(int count, params string[] records)
        {
            // The count report carries the record count in its fourth byte, and that count need
            // not match the number of records given, which the over-120 case relies on.
            return new[] { forwardHead, Meter.report(0, 0, 0, (byte)count, 0, 0, 0, 0) }.Concat(records).Concat(new[] { Meter.end }).ToArray();
        }

        static readonly string[] three = { rec(true, 5, 3, 11, 30, 0, 120), rec(false, 5, 8, 11, 0, 1, 44), rec(false, 5, 7, 12, 15, 0, 0) };

        [Fact]
        public void binaryDownloadStoresEachRecordOnce()
        {
            // Meter data keeps the 12-hour hour with AM/PM beside it, while the tables show
            // 24-hour time, so PM hour 3 becomes 15:30. High 1 and low 44 give 300, and 0,0 gives
            // Lo.
            string meterData = "1#PM#2024#5#3#11#30#0#120#mg/dL\n1#AM#2024#5#8#11#0#1#44#mg/dL\n1#AM#2024#5#7#12#15#0#0#mg/dL\n";
            string[] mg = { "2024-05-11 15:30:00 AfterLunRead=120 mg/dL 120", "2024-05-11 08:00:00 BefBreakRead=300 mg/dL 300", "2024-05-12 07:15:00 BefBreakRead=Lo mg/dL 0" };
            string[] mmol = { "2024-05-11 15:30:00 AfterLunRead=6.7 mmol/L 6.7", "2024-05-11 08:00:00 BefBreakRead=16.7 mmol/L 16.7", "2024-05-12 07:15:00 BefBreakRead=Lo mmol/L 0" };
            // The same packet is downloaded twice and every table must match after each run, so
            // the second run adds nothing.
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal(new[] { "Download OK!" }, Meter.download("Bin", packet(3, three)));
                Assert.Equal(meterData, Db.meterData("Bin"));
                Assert.Equal(mg, Db.readings("User_Glucose_Readings", "Bin"));
                Assert.Equal(mmol, Db.readings("User_Glucose_Readings_MMOL", "Bin"));
            }
        }

        [Fact]
        public void aBackwardHeadIsReadLikeAForwardOne()
        {
            // The backward head is sent ahead of a complete forward packet, and the stored row
            // must equal the forward-only result.
            Assert.Equal(new[] { "Download OK!" }, Meter.download("Back", new[] { backwardHead }.Concat(packet(1, three[0])).ToArray()));
            Assert.Equal("1#PM#2024#5#3#11#30#0#120#mg/dL\n", Db.meterData("Back"));
        }

        [Fact]
        public void twelveOClockAndTheHighByteFollowTheMeterRules()
        {
            // PM with hour 12 is noon and AM with hour 12 is midnight, and PM hour 1 is 13:05.
            // High 2 and low 10 give 2*256+10 = 522, while 3,0 (768) and 255,255 show as Hi with
            // value 0.
            Assert.Equal(new[] { "Download OK!" }, Meter.download("Clock", packet(5,
                rec(true, 6, 12, 1, 5, 2, 10), rec(false, 6, 12, 1, 5, 3, 0), rec(true, 6, 1, 1, 5, 255, 255), rec(false, 6, 1, 1, 5, 0, 90), rec(true, 6, 11, 1, 5, 0, 95))));
            Assert.Equal(new[] { "2024-06-01 12:05:00 BefLunRead=522 mg/dL 522", "2024-06-01 00:05:00 Night=Hi mg/dL 0", "2024-06-01 13:05:00 BefLunRead=Hi mg/dL 0",
                "2024-06-01 01:05:00 Night=90 mg/dL 90", "2024-06-01 23:05:00 Night=95 mg/dL 95" }, Db.readings("User_Glucose_Readings", "Clock"));
        }

        [Fact]
        public void aFailedInsertOfAnEarlierRecordFailsTheDownload()
        {
            // A SQLite trigger aborts the insert of the 120 reading, which is the first record, so
            // the download must fail even though the second record could be stored. finally drops
            // the trigger so later tests are not refused.
            myOther.my_DB.runConnect("create trigger refuse before insert on User_Glucose_Readings when new.Reading = 120 begin select raise(abort, 'refused'); end");
            try { Assert.Equal(new[] { failed }, Meter.download("Refused", packet(2, three[0], three[1]))); }
            finally { myOther.my_DB.runConnect("drop trigger refuse"); }
        }

        [Fact]
        public void aRejectedRecordOrACountOver120RefusesThePacket()
        {
            // Month 0 makes the middle record invalid, and the whole packet is refused with no
            // meter data kept from the valid records around it.
            Assert.Equal(new[] { failed }, Meter.download("Month0", packet(3, three[0], rec(false, 0, 8, 11, 0, 0, 100), three[2])));
            Assert.Equal("", Db.meterData("Month0"));

            // The count of 3 with three records succeeds, while the same records under a count of
            // 121 are refused and nothing is stored.
            Assert.Equal(new[] { "Download OK!" }, Meter.download("Count", packet(3, three)));
            Assert.Equal(new[] { failed }, Meter.download("Count121", packet(121, three)));
            Assert.Equal("", Db.meterData("Count121"));
            Assert.Empty(Db.readings("User_Glucose_Readings", "Count121"));
        }
    }
}
