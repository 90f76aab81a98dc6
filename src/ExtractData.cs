using System;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Diagnostics;

namespace PrilaLio
{
	/// <summary>
	/// Parsing state lives in static fields shared by all instances, so two imports must not run at
	/// the same time.
	/// </summary>
	class ExtractData
	{
		/// <summary>
		/// Creating the object reads this entry, so a missing "localConnectionString" throws here.
		/// </summary>
		string conStr = System.Configuration.ConfigurationManager.ConnectionStrings["localConnectionString"].ConnectionString;
        private static int strtPtr = 0;
        private static string data;
        private static string eightBytes;
        private static string backwardFileHead;
        private static string forwardFileHead;
        private static string countRecord;
        private static string glucoseReadingRecords;

        /// <summary>
        /// Eight bytes printed as hex pairs with single spaces take 8 * 2 + 7 = 23 characters. The
        /// next block starts one space later, at 24.
        /// </summary>
        private int numOfChars = 23;
        private static int index = 0;
        private static int numRecords = 0;
        private static string query;
        private dbConnectivity dbConnection = new dbConnectivity();
        private checkDuplicateRecords checkRcrd = new checkDuplicateRecords();

        private ReadData rd = new ReadData();
        private static Debugging MyDebugging = new Debugging();

        private static int uid = 0;
        private static string meterName;
        /// <summary>
        /// uid and meterName are static and go into every decoded record and query, so this must
        /// run before decipherMeterData.
        /// </summary>
        public void setUserInfo(int userId, string mName)
        {
            uid = userId;
            meterName = mName;
        }

        //Doubles single quotes so a value can be placed inside a quoted SQL literal.
        private static string escapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        //Determines if Back or Forward data is complete.
        public int getRecordCount(StringBuilder meterData)
        {
            data = meterData.ToString();
            numRecords = 0;

            //Compares the first eight (8) bytes of the data that was received from the HID to the expected data for back data.
            eightBytes = data.Substring(strtPtr, numOfChars);
            if (eightBytes.Equals("F5 A5 F5 F6 F5 A5 F7 F8"))
            {
                backwardFileHead = eightBytes;
                strtPtr = 24;
                eightBytes = data.Substring(strtPtr, numOfChars);
                
                if (eightBytes.Equals("FA 5A F1 F2 FA 5A F3 F4"))
                {
                    forwardFileHead = eightBytes;
                    strtPtr = 48;
                    eightBytes = data.Substring(strtPtr, numOfChars);
                    if (checkCountRecord(eightBytes))
                    {
                        countRecord = eightBytes;
                        // Characters 9 and 10 are the fourth byte of the count block; that byte is
                        // the record count.
                        numRecords = int.Parse(countRecord.Substring(9, 2), System.Globalization.NumberStyles.HexNumber);
                    }
                }
            }

            //Compares the first eight (8) bytes of the data that was received from the HID to the expected data for forward data.
            if (eightBytes.Equals("FA 5A F1 F2 FA 5A F3 F4"))
            {
                forwardFileHead = eightBytes;
                strtPtr = 24;
                eightBytes = data.Substring(strtPtr, numOfChars);
                
                if (checkCountRecord(eightBytes))
                {
                    countRecord = eightBytes;
                    numRecords = int.Parse(countRecord.Substring(9, 2), System.Globalization.NumberStyles.HexNumber);
                }
            } 


            // strtPtr and numRecords are static. Resetting the pointer lets the next call start at
            // the packet start. If no header matches, or the count is over 120, 0 is returned.
            strtPtr = 0;
            return numRecords;
        }

        //This function extracts, deciphers, and saves, the HEX data received from the HID.
        public bool decipherMeterData(StringBuilder meterData, int numOfRecords)
        {
            bool val = false;
            // A count of zero writes nothing and returns false.
            if (numOfRecords != 0)
            {
                glucoseReadingRecords = meterData.ToString();
                Debug.WriteLine(glucoseReadingRecords);
                val = uploadDataToDB(getGlucoseRecords(glucoseReadingRecords, numOfRecords));
            }

            return val;
        }

        //Seperates the HID data packet into single records.
        private string[] getGlucoseRecords(string glucoseData, int numOfRec)
        {
            string[] tmpGlcRecord = new string[numOfRec];
            string[] glcRecordArray = new string[numOfRec];
            int tmpIndex = 0;
            try
            {
                //Tokenises back data packet into individual glucose records.
                for (int i = 0; i < numOfRec; i++)
                {
                    // Each record is six bytes, 6 * 2 + 5 = 17 characters, plus one separating
                    // space, so record i starts at 18 * i.
                    tmpGlcRecord[i] = glucoseData.Substring(tmpIndex, 17);
                    tmpIndex = tmpIndex + 18;
                    glcRecordArray[i] = decodeData(tmpGlcRecord[i]);
                    Debug.WriteLine("Decoded glucose record " + i + ":" + glcRecordArray[i]);

                }

            }
            catch (Exception ex)
            {
                Debug.WriteLine("ExtractData, getGlucoseRecords() Exception: " + ex.Message);
                // With numRecords at -1 the count check in uploadDataToDB never matches, so
                // nothing from a partly read packet is saved.
                numRecords = -1;
            }
            return glcRecordArray;
        }

        //This function decodes the glucose records received from the meter into glucose data.
        private string decodeData(string record)
        {
            string data = "";
            bool recordInvalid = false;
            string[] fields = new string[9];

            //Converts the first byte of HEX data to binary and ensures that the binary representation of HEX data has at least 8 bits
            string firstByteBits = Convert.ToString(Convert.ToInt32(record.Substring(0, 2), 16), 2);
            
            // Convert.ToString(n, 2) drops leading zeros; a byte never exceeds eight bits, so the
            // loop ends.
            while(firstByteBits.Length != 8)
            {
                firstByteBits = "0" + firstByteBits;
            }

            //Converts bit 0 of the byte to the integer value - either PM or AM.
            if (firstByteBits.Substring(0, 1).Equals("0"))
                fields[0] = "AM";
            else
                fields[0] = "PM";

            //Converts bits 1-7 of the byte to the binary value of the year.
            fields[1] = Convert.ToString(Convert.ToInt32(firstByteBits.Substring(1, 7), 2));
            if (fields[1].Length == 2)
                fields[1] = "20" + fields[1];
            if (fields[1].Length == 1)
                fields[1] = "200" + fields[1];

            //Converts the second byte of data, into binary data.
            string secondByteBits = Convert.ToString(Convert.ToInt32(record.Substring(3, 2), 16), 2);
            
            //Pads the binary data to 8 bits.
            while(secondByteBits.Length != 8)
            {
                secondByteBits = "0" + secondByteBits;
            }
            
            //Determines the month from the four bits that define month from the binary data.
            fields[2] = Convert.ToString(Convert.ToInt32(secondByteBits.Substring(0, 4), 2));

            //Determines if the month is a valid month.
            if (Convert.ToInt32(fields[2]) > 12 || (Convert.ToInt32(fields[2])) == 0)
            {
                // Setting recordInvalid to true marks the record as rejected; a rejected record
                // decodes to an empty string.
                recordInvalid = true;
            }

            //Determines the hour from the four bits that define hour from the binary data.
            fields[3] = Convert.ToString(Convert.ToInt32(secondByteBits.Substring(4, 4), 2));

            //Determines if the hour is a valid hour.
            if ((Convert.ToInt32(fields[3])) > 12 || (Convert.ToInt32(fields[3])) == 0)
            {
                recordInvalid = true;
            }

            //Determines the day from the third byte of data.
            fields[4] = Convert.ToString(System.Int32.Parse(record.Substring(6, 2), System.Globalization.NumberStyles.HexNumber));

            //Determines if the day is a valid day.
            if ((Convert.ToInt32(fields[4])) > 31 || (Convert.ToInt32(fields[4])) == 0)
            {
                recordInvalid = true;
            }

            //Determines the minute from the fourth byte of data.
            fields[5] = Convert.ToString(System.Int32.Parse(record.Substring(9, 2), System.Globalization.NumberStyles.HexNumber));

            //Determines if the minute is a valid minute.
            if ((Convert.ToInt32(fields[5])) > 59)
            {
                recordInvalid = true;
            }

            //Determines the measurement value and validity of the glucose reading.
            fields[6] = Convert.ToString(System.Int32.Parse(record.Substring(12, 2), System.Globalization.NumberStyles.HexNumber));
            fields[7] = Convert.ToString(System.Int32.Parse(record.Substring(15, 2), System.Globalization.NumberStyles.HexNumber));

            //If the data is valid, it is formatted into a single string for insertion into the database.
            if (!recordInvalid)
            {
                // Fields are joined with ',' so later code can split the record on commas: token 0
                // is uid followed by a quote, tokens 2 to 9 are each wrapped in single quotes, and
                // token 10 is 'mg/dL'. checkIfRcrdExists and saveDataPerUserSchedule strip those
                // quotes with Substring(1, ...), so meterName must contain no comma or every later
                // token shifts.
                data = uid+"','" + meterName + "','" + fields[0] + "','" + fields[1] + "','" + fields[2] + "','" + fields[3] + "','" + fields[4] + "','" + fields[5] + "','" + fields[6] + "','" + fields[7]+"','"+"mg/dL'";
                ++index;
            }

            //Else, the data returned indicates invalid data.
            else
            {
                data = "";
            }

            return data;

        }

        //This function uploads deciphered data to the local database.
        public bool uploadDataToDB(string[] data)
        {
            bool val = false;
            bool[] check = { true, true };
            int i = 0;
            int totalRecords = 0;
            
            //Count valid records.
            while (i < numRecords)
            {
                // Any empty record makes totalRecords fall short of numRecords, so the whole
                // packet is refused. The count comes from the static numRecords set by
                // getRecordCount, not from the array length.
                if (!data[i].Equals(""))
                    totalRecords++;
                i++;
            }
            i = 0;

            //Verifies the number of valid records against the number of records per expected data packet.
            if (totalRecords == numRecords)
            {
                //Iterate through all records and save the ones that are not yet stored.
                foreach (string rcrd in data) {
                    // The record's comma-separated fields, without their quotes.
                    string[] record = rcrd.Replace("'", "").Split(',');
                    //If this record does not already exist in the user's personal data, add it 
                    if (!checkIfRcrdExists(rcrd))
                    {
                        myClassFun.myOther.sqliteIndfo.Clear();
                        myClassFun.myOther.sqliteIndfo["userId"] = record[0];
                        myClassFun.myOther.sqliteIndfo["MeterName"] = record[1];
                        myClassFun.myOther.sqliteIndfo["Merediem"] = record[2];
                        myClassFun.myOther.sqliteIndfo["Year"] = record[3];
                        myClassFun.myOther.sqliteIndfo["Month"] = record[4];
                        myClassFun.myOther.sqliteIndfo["Hour"] = record[5];
                        myClassFun.myOther.sqliteIndfo["Day"] = record[6];
                        myClassFun.myOther.sqliteIndfo["Minute"] = record[7];
                        myClassFun.myOther.sqliteIndfo["GlucoseHighByte"] = record[8];
                        myClassFun.myOther.sqliteIndfo["GlucoseLowByte"] = record[9];
                        myClassFun.myOther.sqliteIndfo["Unit"] = record[10];
                        
                        check[0] &= myClassFun.myOther.my_DB.insertData("User_Meter_Data", myClassFun.myOther.sqliteIndfo);
                    }
                    //else, this record already exists in the database; no need to add it again
                    else
                    {
                        Debug.WriteLine("HID: Glucose Record already exists in the database");
                        // An already stored record counts as success, so check[0] is left as it is
                        // and re-importing the same meter data is not reported as a failure.
                    }

                    //Determine if the reading is for a scheduled glucose reading.
                    check[1] &= saveDataPerUserSchedule(rcrd);
                }

                //Determines if every record returned for insertion into the database has been imported.
                if (check[0] && check[1])
                {
                    val = true;
                    Debug.WriteLine("dataImported = true");
                }
                else
                    Debug.WriteLine("Extract Data, Lost connection to database. Records partially saved");
            }
            //else the total records does not match the expected number of records
            else
            {
                Debug.WriteLine("Invalid data found.");
            }

            return val;

        }

        //function to determine if a record already exists in the user's meter data
        private bool checkIfRcrdExists(string record)
        {
            string query = "";
            bool check = false;
            
            string[] tokenRecord = record.Split(',');
            
            //query to see the meter's backup
            query = "Select * from User_Meter_Data where userId = '" + uid + "' and MeterName ='" + escapeSql(meterName) + "' and Merediem = '" + tokenRecord[2].Substring(1, 2) + "' and Year='" + tokenRecord[3].Substring(1, 4) + "' and Month = '" + tokenRecord[4].Substring(1, tokenRecord[4].Length - 2) + "' and Hour = '" + tokenRecord[5].Substring(1, tokenRecord[5].Length - 2) + "' and Day = '" + tokenRecord[6].Substring(1, tokenRecord[6].Length - 2) + "' and Minute ='" + tokenRecord[7].Substring(1, tokenRecord[7].Length - 2) + "' and GlucoseHighByte ='" + tokenRecord[8].Substring(1, tokenRecord[8].Length - 2) + "' and GlucoseLowByte = '" + tokenRecord[9].Substring(1, tokenRecord[9].Length - 2) + "'";
            check = checkRcrd.checkDuplicateGlucRec(query);

            return check;
        }
        
        //This function determines if the record count returned from the meter is below 121.
        private static bool checkCountRecord(string countRcrd)
        {
            bool val = false;
            try
            {
                // Counts 0 to 120 are accepted; a block too short to parse is rejected rather than
                // thrown.
                if ((int.Parse(countRcrd.Substring(9, 2), System.Globalization.NumberStyles.HexNumber)) < 121)
                {
                    val = true;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("checkCountRecord Exception: " + ex.Message);
            }

            return val;
        }

        //save data for inserting meter read data into DB
        private bool saveDataPerUserSchedule(string record)
        {
            bool val = false;
            string query = "";
            int highByte = 0;
            string[] scheduleReading = new string[2];

            //turn record in string format to array then retrieve item as needed
            string[] tokenRecord = record.Split(',');
            string hiLo = "", year = "", mmolReading = "";

            //Convert Meridiem
            if (tokenRecord[2].Substring(1, 2).Equals("PM"))
            {
                // Converts to a 24-hour clock: 12 PM stays 12, 1 PM becomes 13, and 12 AM becomes
                // 0.
                int hr = Convert.ToInt32(tokenRecord[5].Substring(1, tokenRecord[5].Length - 2));
                if (hr == 12)
                    hr = 0;
                tokenRecord[5] = "'" + Convert.ToString((hr + 12)) + "'";
            }
            if (tokenRecord[2].Substring(1, 2).Equals("AM") && tokenRecord[5].Substring(1, tokenRecord[5].Length - 2).Equals("12"))
                tokenRecord[5] = "'0'";

            //convert to date from individual record determine when it was taken
            DateTime rcrdDate = new DateTime(Convert.ToInt32(tokenRecord[3].Substring(1, 4)), Convert.ToInt32(tokenRecord[4].Substring(1, tokenRecord[4].Length - 2)), Convert.ToInt32(tokenRecord[6].Substring(1, tokenRecord[6].Length - 2)), Convert.ToInt32(tokenRecord[5].Substring(1, tokenRecord[5].Length - 2)), Convert.ToInt32(tokenRecord[7].Substring(1, tokenRecord[7].Length - 2)), 0);

            //get the reading from records
            int reading = int.Parse(tokenRecord[9].Substring(1, tokenRecord[9].Length - 2));
            highByte = int.Parse(tokenRecord[8].Substring(1, tokenRecord[8].Length - 2));
            // For high bytes 0 to 2 the reading is high * 256 + low, e.g. high 1 and low 44 give
            // 300 mg/dL.
            if (highByte == 1)
            {
                reading = reading + 256;
            }
            if (highByte == 2)
            {
                reading = reading + 512;
            }

            // A high byte of 3 or more means "Hi" and 0/0 means "Lo". In both cases Reading is
            // stored as 0 and the period column gets "Hi mg/dL" or "Lo mmol/L" instead of a
            // number.
            if ((highByte == 255 && reading == 255) || highByte >= 3)
            {
                reading = 0;
                mmolReading = "0";
                hiLo = "Hi";
            }
            if (highByte == 0 && reading == 0)
            {
                reading = 0;
                mmolReading = "0";
                hiLo = "Lo";
            }

            // mmolReading gets the mmol/L value, 18 mg/dL to 1 mmol/L, rounded to
            // one decimal, e.g. 300 / 18 = 16.67, stored as 16.7. This overwrites the "0" set in
            // the Hi/Lo branches above.
            mmolReading = Convert.ToString(Math.Round(Convert.ToDouble(reading) / 18, 1));
            // Cultures with a comma decimal separator print "16,7"; replacing the comma keeps the
            // stored text the same on every machine.
            if (mmolReading.Contains(','))
            {
                mmolReading = mmolReading.Replace(',', '.');
            }

            //get database of user's schedule
            DateTime []scheduleTimes = getUserSchedule(rcrdDate);

            //date in sqlite takes ISO8601 to YYYY-MM-DD HH:MM:SS
            if (rcrdDate > scheduleTimes[0] && rcrdDate <= scheduleTimes[1]) scheduleReading[1] = "BefBreakRead";
            if (rcrdDate > scheduleTimes[1] && rcrdDate <= scheduleTimes[2]) scheduleReading[1] = "AfterBreakRead";
            if (rcrdDate > scheduleTimes[2] && rcrdDate <= scheduleTimes[3]) scheduleReading[1] = "BefLunRead";
            if (rcrdDate > scheduleTimes[3] && rcrdDate <= scheduleTimes[4]) scheduleReading[1] = "AfterLunRead";
            if (rcrdDate > scheduleTimes[4] && rcrdDate <= scheduleTimes[5]) scheduleReading[1] = "BefDinnerRead";
            if (rcrdDate > scheduleTimes[5] && rcrdDate <= scheduleTimes[6]) scheduleReading[1] = "AfterDinnerRead";
            // Anything after the last time or at or before the first time of the same day is
            // Night.
            if (rcrdDate > scheduleTimes[6] || rcrdDate <= scheduleTimes[0]) scheduleReading[1] = "Night";
            // This text form is compared exactly in the duplicate query below, so it must match
            // how earlier imports stored Date.
            scheduleReading[0] = rcrdDate.ToString("yyyy-MM-dd HH:mm:ss");

            Debug.WriteLine("timedrcd = " + scheduleReading[0]);

            //check for duplicates
            query = "Select * from User_Glucose_Readings where userId = '" + uid + "' and MeterName = '" + escapeSql(meterName) + "' and Date = '" + scheduleReading[0] + "' and Reading = '" + reading + "'";
            bool checkrcrd = checkRcrd.checkDuplicateGlucRec(query);
            Debug.WriteLine(query + " : " + checkrcrd);

            if (!checkrcrd)
            {
                if ((highByte == 0 && reading == 0) || (highByte == 255 && reading == 255) || highByte >= 3)
                {

                    myClassFun.myOther.sqliteIndfo.Clear();
                    myClassFun.myOther.sqliteIndfo["userId"] = uid;
                    myClassFun.myOther.sqliteIndfo["MeterName"] = meterName;
                    myClassFun.myOther.sqliteIndfo["Date"] = scheduleReading[0];
                    myClassFun.myOther.sqliteIndfo[scheduleReading[1]] = hiLo + " mg/dL";
                    myClassFun.myOther.sqliteIndfo["Reading"] = reading;
                    myClassFun.myOther.sqliteIndfo["Unit"] = "mg/dL";

                    myClassFun.myOther.sqliteIndfo_mmolQuery.Clear();
                    myClassFun.myOther.sqliteIndfo_mmolQuery["userId"] = uid;
                    myClassFun.myOther.sqliteIndfo_mmolQuery["MeterName"] = meterName;
                    myClassFun.myOther.sqliteIndfo_mmolQuery["Date"] = scheduleReading[0];
                    myClassFun.myOther.sqliteIndfo_mmolQuery[scheduleReading[1]] = hiLo + " mmol/L";
                    myClassFun.myOther.sqliteIndfo_mmolQuery["Reading"] = mmolReading;
                    myClassFun.myOther.sqliteIndfo_mmolQuery["Unit"] = "mg/dL";
                }
                else
                {

                    myClassFun.myOther.sqliteIndfo.Clear();
                    myClassFun.myOther.sqliteIndfo["userId"] = uid;
                    myClassFun.myOther.sqliteIndfo["MeterName"] = meterName;
                    myClassFun.myOther.sqliteIndfo["Date"] = scheduleReading[0];
                    myClassFun.myOther.sqliteIndfo[scheduleReading[1]] = reading + " mg/dL";
                    myClassFun.myOther.sqliteIndfo["Reading"] = reading;
                    myClassFun.myOther.sqliteIndfo["Unit"] = "mg/dL";


                    //convert to mmol/L 18 mg/dL is 1 mmol/L
                    myClassFun.myOther.sqliteIndfo_mmolQuery.Clear();
                    myClassFun.myOther.sqliteIndfo_mmolQuery["userId"] = uid;
                    myClassFun.myOther.sqliteIndfo_mmolQuery["MeterName"] = meterName;
                    myClassFun.myOther.sqliteIndfo_mmolQuery["Date"] = scheduleReading[0];
                    myClassFun.myOther.sqliteIndfo_mmolQuery[scheduleReading[1]] = mmolReading + " mmol/L";
                    myClassFun.myOther.sqliteIndfo_mmolQuery["Reading"] = mmolReading;
                    myClassFun.myOther.sqliteIndfo_mmolQuery["Unit"] = "mg/dL";
                }

                //insert mg/dL and converted mmol/L readings
                Debug.WriteLine(ExtractData.query);
                Debug.WriteLine(year);
                // && short-circuits, so the mmol/L row is only written after the mg/dL row
                // succeeds. If the second insert fails, the mg/dL row stays and false is returned.
                if (myClassFun.myOther.my_DB.insertData("User_Glucose_Readings", myClassFun.myOther.sqliteIndfo) && myClassFun.myOther.my_DB.insertData("User_Glucose_Readings_MMOL", myClassFun.myOther.sqliteIndfo_mmolQuery))
                {
                    val = true;
                }
            }
            else
            {
                Debug.WriteLine("HID: Glucose Record already exists in the database. This record has been uploaded in previous imports");
                val = true;
            }
            return val;
        }


        //function to fetch the user's scedule and to calculate the time range for each meal
        private DateTime [] getUserSchedule(DateTime rcrdDate)
        {
            DateTime[] scheduleTimes = new DateTime[7];
            string query1 = "";
            int chk = 0;

            query1 = "Select * from User_Schedule where userId = '" + uid + "'";
            StringBuilder result = myClassFun.myOther.my_DB.selectSQL_Code(query1);
            if (!result.ToString().Equals(""))
            {
                // Only the first row is used. Its fields are split on '#', and fields 2 to 8 hold
                // the seven boundary times, placed on the record's own date.
                string[] tmpresults = (result.ToString()).Split('\n');
                string[] datesplit = tmpresults[0].Split('#');
                for (chk = 0; chk < 7; chk++)
                {
                    query1 = datesplit[chk + 2];
                    scheduleTimes[chk] = new DateTime(rcrdDate.Year, rcrdDate.Month, rcrdDate.Day) + TimeSpan.Parse(query1);
                }
            }
            else
            {
                // Defaults used when the user has no schedule row.
                scheduleTimes[0] = new DateTime(rcrdDate.Year, rcrdDate.Month, rcrdDate.Day) + TimeSpan.Parse("5:00:00");
                scheduleTimes[1] = new DateTime(rcrdDate.Year, rcrdDate.Month, rcrdDate.Day) + TimeSpan.Parse("9:00:00");
                scheduleTimes[2] = new DateTime(rcrdDate.Year, rcrdDate.Month, rcrdDate.Day) + TimeSpan.Parse("11:00:00");
                scheduleTimes[3] = new DateTime(rcrdDate.Year, rcrdDate.Month, rcrdDate.Day) + TimeSpan.Parse("14:00:00");
                scheduleTimes[4] = new DateTime(rcrdDate.Year, rcrdDate.Month, rcrdDate.Day) + TimeSpan.Parse("17:00:00");
                scheduleTimes[5] = new DateTime(rcrdDate.Year, rcrdDate.Month, rcrdDate.Day) + TimeSpan.Parse("20:00:00");
                scheduleTimes[6] = new DateTime(rcrdDate.Year, rcrdDate.Month, rcrdDate.Day) + TimeSpan.Parse("23:00:00");
            }

            return scheduleTimes;
        }
	}
}
