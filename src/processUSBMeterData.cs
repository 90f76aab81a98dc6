/*
 * Turns the text dump downloaded from a glucose meter into database rows. getGlucoseRecords walks
 * it line by line and keeps comma-split lines of exactly eight fields. It converts each reading
 * between mg/dL and mmol/L (factor 18) and writes a raw meter row plus one row in each of two
 * readings tables, checking each table for an existing row first. processHighLow splits a
 * whole-number value into high and low bytes for the meter row, and sqlText quotes text for the
 * hand-built SELECTs. getUserSchedule supplies the seven time boundaries that pick the meal-slot
 * column, and inserts go through the shared myClassFun.myOther dictionaries, which are cleared and
 * refilled before they are inserted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Configuration;
using System.Data.OleDb;
using System.Windows.Forms;

namespace PrilaLio
{
    class processUSBMeterData
    {
        /// <summary>
        /// Read when an instance is created; a missing localConnectionString entry makes
        /// construction throw.
        /// </summary>
        string conStr = ConfigurationManager.ConnectionStrings["localConnectionString"].ConnectionString;
        dbConnectivity dbConnection = new dbConnectivity();
        /// <summary>
        /// Per-record results: [0] for the User_Meter_Data step, [1] for the two readings tables.
        /// </summary>
        bool[] success = new bool[2];
        bool dataUploaded = false;
        checkDuplicateRecords checkRcrd = new checkDuplicateRecords();
        static string query;
        static string mmolQuery;
        ReadData rd = new ReadData();

        /// <summary>
        /// [0] holds the record's date text and [1] the column name of its time slot; being static,
        /// a slot not reassigned for a record keeps the previous record's value.
        /// </summary>
        static string[] timedRcrd = new string[2];
        static string merediem = "AM";
        static string readingSelectQuery;
        static string readingSelectQueryMmol;
        int hour;

        public bool getGlucoseRecords(string usbMeterData, int uid, string meterName)
        {
            // Returns true only when every record's meter-data step and reading-table step
            // succeeded; input with no eight-field lines returns false. success and dataUploaded
            // are instance fields, so they are reset here for each call.
            success = new bool[2];
            dataUploaded = false;
            bool allSaved = true;
            bool recordExists = false;
            string comparQuery = "";
            // Lines are split on '\n' only, so a '\r' before it stays on the unit field; mg_dL and
            // mmol_L units are replaced whole below, which drops it.
            String[] splitInput = usbMeterData.Split('\n');
            double glucoseReadingInMG = 0;
            String gReading = "0";

            DateTime testDateTime;
            int i;

            for (i = 0; i < splitInput.Length; i++)
            {
                string str = splitInput[i];
                // merediem is reset to "AM" for every line and nothing below changes it, so meter
                // rows are stored and matched with "AM".
                merediem = "AM";

                ///inset into table..

                if (!str.Contains("Glucose"))
                { 
                    // Reached only for lines that do not contain "Glucose".
                    string[] splitInput2 = str.Split(',');

                    // Fields used: [1] year, [2] month, [3] day, [4] hour, [5] minute, [6] value,
                    // [7] unit; field [0] is not read.
                    if (splitInput2.Length == 8)
                    {
                        // Non-numeric date or time fields throw from Convert here or below and end
                        // the whole call.
                        hour = Convert.ToInt32(splitInput2[4]);
                        if (splitInput2[7].Contains("mg_dL")) splitInput2[7] = "mg/dL";
                        if (splitInput2[7].Contains("mmol_L")) splitInput2[7] = "mmol/L";

                        // "Lo" and "Hi" readings store 0 in both units.
                        if (splitInput2[6].Contains("Lo") || splitInput2[6].Contains("Hi"))
                        {
                            glucoseReadingInMG = 0;
                            gReading = "0";
                        }
                        else
                        {
                            if (splitInput2[7].Contains("mg/dL"))
                            {
                                // mg/dL to mmol/L divides by 18 and keeps one decimal: 100 gives
                                // 5.555…, rounded to 5.6, and 126 gives 7. The value is parsed
                                // with the current culture.
                                glucoseReadingInMG = Convert.ToDouble(splitInput2[6]);
                                gReading = Convert.ToString(Math.Round((glucoseReadingInMG / 18), 1));
                            }
                            if (splitInput2[7].Contains("mmol/L"))
                            {
                                gReading = splitInput2[6];
                                // mmol/L to mg/dL multiplies by 18 and rounds to a whole number:
                                // "5.6" gives 100.8, stored as 101. The meter's text itself is
                                // kept as the mmol reading.
                                glucoseReadingInMG = Math.Round(Convert.ToDouble(gReading, System.Globalization.CultureInfo.InvariantCulture) * 18);
                            }
                        }

                        // Duplicate check for the raw meter row. It matches every timestamp field,
                        // the low byte that processHighLow stores for the value, and the unit. Free
                        // text is quoted through sqlText.
                        Dictionary<string, Object> valueBytes = new Dictionary<string, Object>();
                        // Uses a throwaway dictionary, so the shared sqliteIndfo is not touched
                        // before the duplicate check.
                        processHighLow(splitInput2[6], ref valueBytes);
                        comparQuery = "Select * from User_Meter_Data where userId = '"
                        + uid + "' and MeterName ='" + sqlText(meterName) + "' and Merediem = '"
                         + merediem + "' and Year='" + sqlText(splitInput2[1]) + "' and Month = '" + sqlText(splitInput2[2]) + "' and Hour = '"
                        + sqlText(splitInput2[4])
                        + "' and Day = '" + sqlText(splitInput2[3]) + "' and Minute ='"
                        + sqlText(splitInput2[5])
                        + "' and GlucoseLowByte = '" + valueBytes["GlucoseLowByte"] + "' and Unit ='" + sqlText(splitInput2[7]) + "'";

                        //check if the record exists
                        recordExists = checkRcrd.checkDuplicateGlucRec(comparQuery);
                        // An existing meter row counts as success for this step, so importing the
                        // same download again does not fail it.
                        if (!recordExists) 
                        { 
                            myClassFun.myOther.sqliteIndfo.Clear();

                            myClassFun.myOther.sqliteIndfo["userId"] = uid;
                            myClassFun.myOther.sqliteIndfo["MeterName"] = meterName;
                            myClassFun.myOther.sqliteIndfo["Merediem"] = merediem;
                            myClassFun.myOther.sqliteIndfo["Year"] = splitInput2[1];
                            myClassFun.myOther.sqliteIndfo["Month"] = splitInput2[2];
                            myClassFun.myOther.sqliteIndfo["Hour"] = splitInput2[4];
                            myClassFun.myOther.sqliteIndfo["Day"] = splitInput2[3];
                            myClassFun.myOther.sqliteIndfo["Minute"] = splitInput2[5];
                            // The value field must have at least two characters or Substring
                            // throws; the entry set here is overwritten by processHighLow on the
                            // next line.
                            myClassFun.myOther.sqliteIndfo["GlucoseHighByte"] = splitInput2[6].Substring(0, 2);
                            // For example, 300 stores high byte "1" and low byte "44".
                            processHighLow(splitInput2[6], ref myClassFun.myOther.sqliteIndfo);
                            myClassFun.myOther.sqliteIndfo["Unit"] = splitInput2[7];

                            success[0] = myClassFun.myOther.my_DB.insertData("User_Meter_Data", myClassFun.myOther.sqliteIndfo);
                            if (success[0]) System.Diagnostics.Debug.WriteLine("Meter data uploaded");
                        }
                        else
                        {
                            System.Diagnostics.Debug.WriteLine("USB: Glucose Record already exists in the database");
                            success[0] = true;
                        }

                        //-------------------------------------------------------
                        testDateTime = new DateTime(Convert.ToInt32(splitInput2[1]), Convert.ToInt32(splitInput2[2])
                            , Convert.ToInt32(splitInput2[3]), hour, Convert.ToInt32(splitInput2[5]), 00);
                        // Seconds are fixed at 0. The schedule boundaries fall on the record's own
                        // date, so slots are compared by time of day.
                        DateTime[] schTime = getUserSchedule(uid, testDateTime);

                        // Each slot is the range (previous boundary, boundary]; anything after the
                        // seventh boundary, or at or before the first, is Night. With the default
                        // schedule 10:30 is after 09:00 and not after 11:00, so it lands in
                        // AfterBreakRead, and exactly 05:00 is Night. Boundaries that do not
                        // increase can leave no range matching.
                        if (testDateTime > schTime[0] && testDateTime <= schTime[1])
                            timedRcrd[1] = "BefBreakRead";
                        if (testDateTime > schTime[1] && testDateTime <= schTime[2])
                            timedRcrd[1] = "AfterBreakRead";
                        if (testDateTime > schTime[2] && testDateTime <= schTime[3])
                            timedRcrd[1] = "BefLunRead";
                        if (testDateTime > schTime[3] && testDateTime <= schTime[4])
                            timedRcrd[1] = "AfterLunRead";
                        if (testDateTime > schTime[4] && testDateTime <= schTime[5])
                            timedRcrd[1] = "BefDinnerRead";
                        if (testDateTime > schTime[5] && testDateTime <= schTime[6])
                            timedRcrd[1] = "AfterDinnerRead";
                        if (testDateTime > schTime[6] || testDateTime <= schTime[0])
                            timedRcrd[1] = "Night";

                        // "hh" gives a 12-hour hour, which the next two lines replace by index:
                        // characters 11–12 hold the hour and Substring(13, 6) keeps ":mm:ss". Hour
                        // 0 shows "12" and becomes "00", hour 14 shows "02" and becomes "14", and
                        // hours 1–11 keep their two digits, giving 24-hour text.
                        timedRcrd[0] = testDateTime.ToString("yyyy-MM-dd hh:mm:ss");

                        if (hour == 0) timedRcrd[0] = timedRcrd[0].Substring(0, 11) + "00" + timedRcrd[0].Substring(13, 6);
                        if (hour >= 12) timedRcrd[0] = timedRcrd[0].Substring(0, 11) + hour + timedRcrd[0].Substring(13, 6);

                        // A culture with a decimal comma formats 5.6 as "5,6"; this turns it into
                        // "5.6" for the mmol table.
                        if (gReading.Contains(',')) gReading = gReading.Replace(',', '.');

                        // Both unit branches fill two dictionaries: sqliteIndfo for
                        // User_Glucose_Readings and sqliteIndfo_mmolQuery for
                        // User_Glucose_Readings_MMOL. In both, the slot column named by
                        // timedRcrd[1] gets the display text, Reading the number and Unit the
                        // meter's own unit.
                        if (splitInput2[7].Equals("mg/dL"))
                        {
                            // Lo/Hi readings keep the meter text in the slot column, e.g. "Lo
                            // mg/dL", with Reading 0.
                            if (splitInput2[6].Contains("Lo") || splitInput2[6].Contains("Hi"))
                            {
                                myClassFun.myOther.sqliteIndfo.Clear();
                                myClassFun.myOther.sqliteIndfo["userId"] = uid;
                                myClassFun.myOther.sqliteIndfo["MeterName"] = meterName;
                                myClassFun.myOther.sqliteIndfo["Date"] = timedRcrd[0];
                                myClassFun.myOther.sqliteIndfo[timedRcrd[1]] = splitInput2[6] + " " + splitInput2[7];
                                myClassFun.myOther.sqliteIndfo["Reading"] = glucoseReadingInMG;
                                myClassFun.myOther.sqliteIndfo["Unit"] = splitInput2[7];


                                myClassFun.myOther.sqliteIndfo_mmolQuery.Clear();
                                myClassFun.myOther.sqliteIndfo_mmolQuery["userId"] = uid;
                                myClassFun.myOther.sqliteIndfo_mmolQuery["MeterName"] = meterName;
                                myClassFun.myOther.sqliteIndfo_mmolQuery["Date"] = timedRcrd[0];
                                myClassFun.myOther.sqliteIndfo_mmolQuery[timedRcrd[1]] = splitInput2[6] + " mmol/L " ;
                                myClassFun.myOther.sqliteIndfo_mmolQuery["Reading"] = gReading;
                                myClassFun.myOther.sqliteIndfo_mmolQuery["Unit"] = splitInput2[7];
                            }
                            else
                            {
                                myClassFun.myOther.sqliteIndfo.Clear();
                                myClassFun.myOther.sqliteIndfo["userId"] = uid;
                                myClassFun.myOther.sqliteIndfo["MeterName"] = meterName;
                                myClassFun.myOther.sqliteIndfo["Date"] = timedRcrd[0];
                                // For example, 126 mg/dL stores "126 mg/dL" here and "7 mmol/L "
                                // in the mmol dictionary.
                                myClassFun.myOther.sqliteIndfo[timedRcrd[1]] = glucoseReadingInMG + " " + splitInput2[7];
                                myClassFun.myOther.sqliteIndfo["Reading"] = glucoseReadingInMG;
                                myClassFun.myOther.sqliteIndfo["Unit"] = splitInput2[7];
                                
                                myClassFun.myOther.sqliteIndfo_mmolQuery.Clear();
                                myClassFun.myOther.sqliteIndfo_mmolQuery["userId"] = uid;
                                myClassFun.myOther.sqliteIndfo_mmolQuery["MeterName"] = meterName;
                                myClassFun.myOther.sqliteIndfo_mmolQuery["Date"] = timedRcrd[0];
                                myClassFun.myOther.sqliteIndfo_mmolQuery[timedRcrd[1]] = gReading + " mmol/L ";
                                myClassFun.myOther.sqliteIndfo_mmolQuery["Reading"] = gReading;
                                myClassFun.myOther.sqliteIndfo_mmolQuery["Unit"] = splitInput2[7];
                            }
                            System.Diagnostics.Debug.WriteLine("query = " + query);
                        }

                        if (splitInput2[7].Equals("mmol/L"))
                        {
                            // For mmol/L Lo/Hi both numbers are 0, so the slots read "0 mg/dL "
                            // and "0 mmol/L".
                            if (splitInput2[6].Contains("Lo") || splitInput2[6].Contains("Hi"))
                            {
                                myClassFun.myOther.sqliteIndfo.Clear();
                                myClassFun.myOther.sqliteIndfo["userId"] = uid;
                                myClassFun.myOther.sqliteIndfo["MeterName"] = meterName;
                                myClassFun.myOther.sqliteIndfo["Date"] = timedRcrd[0];
                                myClassFun.myOther.sqliteIndfo[timedRcrd[1]] = glucoseReadingInMG  + " mg/dL ";
                                myClassFun.myOther.sqliteIndfo["Reading"] = glucoseReadingInMG;
                                myClassFun.myOther.sqliteIndfo["Unit"] = splitInput2[7];

                                myClassFun.myOther.sqliteIndfo_mmolQuery.Clear();
                                myClassFun.myOther.sqliteIndfo_mmolQuery["userId"] = uid;
                                myClassFun.myOther.sqliteIndfo_mmolQuery["MeterName"] = meterName;
                                myClassFun.myOther.sqliteIndfo_mmolQuery["Date"] = timedRcrd[0];
                                myClassFun.myOther.sqliteIndfo_mmolQuery[timedRcrd[1]] = gReading + " " +  splitInput2[7];
                                myClassFun.myOther.sqliteIndfo_mmolQuery["Reading"] = gReading;
                                myClassFun.myOther.sqliteIndfo_mmolQuery["Unit"] = splitInput2[7];
                            }
                            else
                            {
                                myClassFun.myOther.sqliteIndfo.Clear();
                                myClassFun.myOther.sqliteIndfo["userId"] = uid;
                                myClassFun.myOther.sqliteIndfo["MeterName"] = meterName;
                                myClassFun.myOther.sqliteIndfo["Date"] = timedRcrd[0];
                                // For example, "5.6" mmol/L stores "101 mg/dL " here and "5.6
                                // mmol/L" in the mmol dictionary.
                                myClassFun.myOther.sqliteIndfo[timedRcrd[1]] =  glucoseReadingInMG + " mg/dL ";
                                myClassFun.myOther.sqliteIndfo["Reading"] = glucoseReadingInMG;
                                myClassFun.myOther.sqliteIndfo["Unit"] = splitInput2[7];

                                myClassFun.myOther.sqliteIndfo_mmolQuery.Clear();
                                myClassFun.myOther.sqliteIndfo_mmolQuery["userId"] = uid;
                                myClassFun.myOther.sqliteIndfo_mmolQuery["MeterName"] = meterName;
                                myClassFun.myOther.sqliteIndfo_mmolQuery["Date"] = timedRcrd[0];
                                myClassFun.myOther.sqliteIndfo_mmolQuery[timedRcrd[1]] = gReading + " "+ splitInput2[7];
                                myClassFun.myOther.sqliteIndfo_mmolQuery["Reading"] = gReading;
                                myClassFun.myOther.sqliteIndfo_mmolQuery["Unit"] = splitInput2[7];
                            }

                        }
                        //---------------------------------------

                        readingSelectQuery = "Select * from User_Glucose_Readings where userId = '"
                        + uid + "' and meterName = '" + sqlText(meterName) + "' and Date = '"
                         + timedRcrd[0] + "'";

                        // Both readings tables are matched on user, meter and the date text only;
                        // seconds are always 0, so two readings in the same minute count as one.
                        readingSelectQueryMmol = "Select * from User_Glucose_Readings_MMOL where userId = '"
                        + uid + "' and meterName = '" + sqlText(meterName) + "' and Date = '"
                         + timedRcrd[0] + "'";


                        // Reset for each record; each branch below sets it only after its inserts
                        // succeed.
                        success[1] = false;
                        // Both rows are present, so nothing is written and the step counts as
                        // done.
                        if (checkRcrd.checkDuplicateGlucRec(readingSelectQuery) && checkRcrd.checkDuplicateGlucRec(readingSelectQueryMmol)) 
                        {
                            success[1] = true;
                            System.Diagnostics.Debug.WriteLine("Glucose record already exists");
                        }
                        else
                        {
                            // Each branch re-runs the duplicate queries, so a row added by an
                            // earlier branch changes which later branch runs. If the
                            // User_Glucose_Readings insert succeeds but the MMOL one fails, the
                            // last branch sees only the first row and retries the MMOL insert.
                            if (!checkRcrd.checkDuplicateGlucRec(readingSelectQuery) && !checkRcrd.checkDuplicateGlucRec(readingSelectQueryMmol))
                            {
                                // && short-circuits, so a failed first insert skips the MMOL
                                // insert.
                                if (myClassFun.myOther.my_DB.insertData("User_Glucose_Readings", myClassFun.myOther.sqliteIndfo) 
                                    && myClassFun.myOther.my_DB.insertData("User_Glucose_Readings_MMOL", myClassFun.myOther.sqliteIndfo_mmolQuery))
                                {
                                    success[1] = true;
                                    System.Diagnostics.Debug.WriteLine("2 records inserted");
                                }
                            }

                            // Only the MMOL row exists: insert the mg/dL row alone.
                            if (!checkRcrd.checkDuplicateGlucRec(readingSelectQuery) && checkRcrd.checkDuplicateGlucRec(readingSelectQueryMmol))
                            {
                                if (myClassFun.myOther.my_DB.insertData("User_Glucose_Readings", myClassFun.myOther.sqliteIndfo))
                                {
                                    success[1] = true;
                                    System.Diagnostics.Debug.WriteLine("reading inserted");
                                }
                            }

                            // Only the mg/dL row exists: insert the MMOL row alone.
                            if (checkRcrd.checkDuplicateGlucRec(readingSelectQuery) && !checkRcrd.checkDuplicateGlucRec(readingSelectQueryMmol))
                            {
                                if (myClassFun.myOther.my_DB.insertData("User_Glucose_Readings_MMOL", myClassFun.myOther.sqliteIndfo_mmolQuery))
                                {
                                    success[1] = true;
                                    System.Diagnostics.Debug.WriteLine("mmol reading inserted");
                                }
                            }
                        }
                        // One failed record keeps allSaved false for the rest of the call.
                        allSaved &= success[0] && success[1];

                    }
                }
            }//end for
            // success here reflects only the last counted record, whose results allSaved already
            // includes.
            if (allSaved && success[0] && success[1])
            {
                dataUploaded = true;
            }

            return dataUploaded;
        }

        /// <summary>
        /// Splits a whole-number value into base-256 bytes stored as text: 300 gives "1" and "44".
        /// Text that is not an integer, such as "Lo", "Hi" or "5.6", stores "0" for both. Works on
        /// whichever dictionary it is given, adding or replacing the two keys.
        /// </summary>
        private void processHighLow(string inputValue, ref Dictionary<string, Object> sqliteIndfo)
        {
            int glucoseValue = 0;


            int ghb = 0;
            int glb = 0;

            try
            {
                glucoseValue = Convert.ToInt32(inputValue);
                ghb = glucoseValue / 256;
                glb = glucoseValue % 256;
            }catch(Exception)
            {
                ghb = 0;
                glb = 0;
            }
            sqliteIndfo["GlucoseHighByte"] = ghb.ToString(); 
            sqliteIndfo["GlucoseLowByte"] = glb.ToString();
        }

        /// <summary>
        /// Doubles single quotes for use inside the quoted literals of the hand-built queries: it's
        /// becomes it''s. null is returned as is and concatenates as an empty string.
        /// </summary>
        private static string sqlText(string value)
        {
            if (value == null) return value;
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Returns seven boundaries on rcrdDate's day, in slot order. The code reads the first
        /// result row split on '#' and parses fields 2 to 8 as TimeSpans, e.g. "06:30:00" gives
        /// 06:30 that day. The row needs at least nine fields or indexing throws, and an empty
        /// result gives the defaults below.
        /// </summary>
        private DateTime[] getUserSchedule(int uid, DateTime rcrdDate)
        {

            DateTime[] dtArr = new DateTime[7];
            string str = "";

            int c;
            string scheduleQuery = "Select * from User_Schedule where userId = '" + uid + "'";

            StringBuilder sb = myClassFun.myOther.my_DB.selectSQL_Code(scheduleQuery);
            if (!sb.ToString().Equals(""))
            {
                string[] splitResults = sb.ToString().Split('\n');
                String[] tSchTimes = splitResults[0].Split('#');

                c = 0;
                for (; c < 7; c++)
                {
                    str = tSchTimes[c + 2];
                    dtArr[c] = new DateTime(rcrdDate.Year, rcrdDate.Month, rcrdDate.Day) + TimeSpan.Parse(str);
                }
            }
            else
            {
                // With no schedule row for the user, fixed defaults from 05:00 to 23:00 are used.
                dtArr[0] = new DateTime(rcrdDate.Year, rcrdDate.Month, rcrdDate.Day) + TimeSpan.Parse("05:00:00");
                dtArr[1] = new DateTime(rcrdDate.Year, rcrdDate.Month, rcrdDate.Day) + TimeSpan.Parse("09:00:00");
                dtArr[2] = new DateTime(rcrdDate.Year, rcrdDate.Month, rcrdDate.Day) + TimeSpan.Parse("11:00:00");
                dtArr[3] = new DateTime(rcrdDate.Year, rcrdDate.Month, rcrdDate.Day) + TimeSpan.Parse("14:00:00");
                dtArr[4] = new DateTime(rcrdDate.Year, rcrdDate.Month, rcrdDate.Day) + TimeSpan.Parse("17:00:00");
                dtArr[5] = new DateTime(rcrdDate.Year, rcrdDate.Month, rcrdDate.Day) + TimeSpan.Parse("20:00:00");
                dtArr[6] = new DateTime(rcrdDate.Year, rcrdDate.Month, rcrdDate.Day) + TimeSpan.Parse("23:00:00");
            }
            return dtArr;
        }
    }
}
