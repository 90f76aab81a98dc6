using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Windows.Forms;
using PrilaLio.myClassFun;

namespace PrilaLio
{
    public partial class LandingPage : Form
    {
        private string flag = "";

        public LandingPage()
        {
            InitializeComponent();
        }

        private void closeAllForms(object sender, FormClosedEventArgs e)
        {
            Close();
        }

        public void setFlag(string fl)
        {
            flag = fl;
        }

        private void signInBtn_Click(object sender, EventArgs e)
        {
            if (username.Text.Equals("") || pwd.Text.Equals(""))
            {
                MessageBox.Show("Please enter your username and password", "Attention");
                return;
            }

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["@username"] = username.Text;
            parameters["@password"] = pwd.Text;
            DataTable user = myOther.my_DB.selectData("Select userId, FirstName, LastName, Zip, DateOfBirth from Profile_Info where Username = @username and Password = @password", parameters);
            if (user.Rows.Count == 0)
            {
                MessageBox.Show("The username or password is not correct", "Sign in failed");
                return;
            }
            DataRow row = user.Rows[0];
            int userId = Convert.ToInt32(row["userId"]);

            parameters.Clear();
            parameters["@userId"] = userId;
            DataTable meters = myOther.my_DB.selectData("Select MeterName, MeterType, BgUnit from Meter_Info where userId = @userId", parameters);
            // PickMeter lists all entries but the last, so each array ends with an empty entry.
            string[] meterNames = new string[meters.Rows.Count + 1];
            string[] meterUnits = new string[meters.Rows.Count + 1];
            for (int cnt = 0; cnt < meters.Rows.Count; cnt++)
            {
                meterNames[cnt] = meters.Rows[cnt]["MeterName"] + " - " + meters.Rows[cnt]["MeterType"];
                meterUnits[cnt] = meters.Rows[cnt]["MeterName"] + "," + meters.Rows[cnt]["BgUnit"];
            }
            meterNames[meters.Rows.Count] = "";
            meterUnits[meters.Rows.Count] = "";

            PickMeter myPickMeter = new PickMeter();
            myPickMeter.setUserInfo(userId, row["FirstName"].ToString(), row["LastName"].ToString(), row["Zip"].ToString(), Convert.ToDateTime(row["DateOfBirth"]), meterNames);
            myPickMeter.setMeterUnit(meterUnits);
            myPickMeter.setPorts(SerialPort.GetPortNames());
            myPickMeter.FormClosed += new FormClosedEventHandler(closeAllForms);
            this.Hide();
            myPickMeter.Show();
        }

        private void forgotPwdLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PasswordReset myPasswordReset = new PasswordReset();
            myPasswordReset.FormClosed += new FormClosedEventHandler(closeAllForms);
            this.Hide();
            myPasswordReset.Show();
        }
    }
}
