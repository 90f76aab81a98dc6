using System;
using System.Windows.Forms;

namespace PrilaLio
{
    public partial class HomePage : Form
    {
        // USB ids the meter's HID interface is opened with.
        private const Int32 meterVendorId = 0x0483;
        private const Int32 meterProductId = 0x5750;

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
            usbHid.ProcessDownloadData(ref usbHid.downloadBuf);
        }
    }
}
