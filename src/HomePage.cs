using System;
using System.Text;
using System.Windows.Forms;

namespace PrilaLio
{
    public partial class HomePage : Form
    {
        // USB ids the meter's HID interface is opened with.
        private const Int32 meterVendorId = 0x0483;
        private const Int32 meterProductId = 0x5750;
        // File heads of the meters that send binary records; ExtractData decodes those.
        private const string backwardFileHead = "F5 A5 F5 F6 F5 A5 F7 F8";
        private const string forwardFileHead = "FA 5A F1 F2 FA 5A F3 F4";

        private string fName, lName, zip, meterName, unit, mType;
        private DateTime dob;
        private int uid;
        private string[] beforePorts;
        private UsbHidProtocol usbHid;

        public HomePage()
        {
            InitializeComponent();
        }

        public void setUserInfo(int userId, string fN, string lN, string zp, DateTime db, string mName, string mUnit, string meterType)
        {
            uid = userId;
            fName = fN;
            lName = lN;
            zip = zp;
            dob = db;
            meterName = mName;
            unit = mUnit;
            mType = meterType;
            welcomeLabel.Text = "Welcome, " + fName + " " + lName;
            meterLabel.Text = "Meter: " + meterName + " (" + mType + ", " + unit + ")";
        }

        public void setPorts(String[] bPorts)
        {
            beforePorts = bPorts;
        }

        private void downloadBtn_Click(object sender, EventArgs e)
        {
            usbHid = new UsbHidProtocol(meterVendorId, meterProductId);
            usbHid.setUserInfo(uid, meterName);
            if (!usbHid.Device.IsDeviceConnected)
            {
                MessageBox.Show("Your meter is not connected. Please connect it and try again", "Attention");
                return;
            }
            usbHid.UsbHidDownload();
            downloadTimer.Start();
        }

        private void downloadTimer_Tick(object sender, EventArgs e)
        {
            if (!usbHid.checkIfImported().Equals("proceed"))
                return;
            downloadTimer.Stop();
            string meterData = BitConverter.ToString(usbHid.downloadBuf, 0, (int)usbHid.downloadInd).Replace('-', ' ');
            if (meterData.StartsWith(backwardFileHead) || meterData.StartsWith(forwardFileHead))
                importMeterData(meterData);
            else
                usbHid.ProcessDownloadData(ref usbHid.downloadBuf);
        }

        private void importMeterData(string meterData)
        {
            ExtractData extractData = new ExtractData();
            extractData.setUserInfo(uid, meterName);
            int numRecords = extractData.getRecordCount(new StringBuilder(meterData));
            // Records follow the file heads and the count block, 8 bytes (24 characters) each.
            int firstRecord = (meterData.StartsWith(backwardFileHead) ? 3 : 2) * 24;
            if (extractData.decipherMeterData(new StringBuilder(meterData.Substring(firstRecord)), numRecords))
                MessageBox.Show("Download OK!", "Status");
            else
                MessageBox.Show("Download failed! The meter's data could not be imported", "Status");
        }
    }
}
