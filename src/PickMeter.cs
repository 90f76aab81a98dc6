/*
 * Lets a logged-in user choose which meter to use for the session and then opens the home page
 * with that choice. The caller must pass the user data, meter names, meter units and ports through
 * the three setters before the form loads, because Load fills the combo box from meterNames. The
 * combo box keeps a "Select" placeholder at index 0, so combo index n maps to array index n - 1.
 * Picking an entry reads its third word as the meter type to choose a picture, and OK forwards the
 * first word, a unit and the type to HomePage.
 */
using System;
using System.Windows.Forms;
using PrilaLio;

namespace PrilaLio
{
    public partial class PickMeter : Form
    {
        /// <summary>
        /// Set by setUserInfo and the selection handler, and only passed on to HomePage.
        /// </summary>
        private string fName, lName, zip,mType;
        private DateTime dob;
        private int uid;
        /// <summary>
        /// Read by matching index: meterUnits[i] belongs to the meter listed at combo position i +
        /// 1.
        /// </summary>
        private string[] meterNames, meterUnits, beforePorts;
        /// <summary>
        /// Set by the first real selection and never reset, so OK also checks the index to reject
        /// the placeholder.
        /// </summary>
        private Boolean meterSelected = false;

        public PickMeter()
        {
            InitializeComponent();
        }

        private void closeAllForms(object sender, FormClosedEventArgs e)
        {
            Close();
        }

        public void setUserInfo(int userId, string fN, string lN, string zp, DateTime db, string[] mNames)
        {
            uid = userId;
            fName = fN;
            lName = lN;
            zip = zp;
            dob = db;
            meterNames = mNames;
        }

        public void setMeterUnit(string[] mUnit)
        {
            meterUnits = mUnit;
        }

        public void setPorts(String[] bPorts)
        {
            beforePorts = bPorts;
        }

        private void meterNameCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the "Select" placeholder and changes nothing.
            if (meterNameCombo.SelectedIndex != 0)
            {
                string[] meterTypeArray;
                string meterType;
                // The entry needs at least three space-separated words, otherwise reading index 2
                // throws; a type other than the four below leaves the picture unchanged.
                meterTypeArray = meterNameCombo.Text.Split(' ');
                meterType = meterTypeArray[2];
                mType = meterType;
                meterSelected = true;
                if (meterType.Equals("Autocode"))
                    selMeterPicture.Image = Properties.Resources.Meters_AC_vertical;
                if (meterType.Equals("Voice"))
                    selMeterPicture.Image = Properties.Resources.Meters_Voice_vertical;
                if (meterType.Equals("Pocket"))
                    selMeterPicture.Image = Properties.Resources.Meters_Pkt_blue;
                if (meterType.Equals("Preferred"))
                    selMeterPicture.Image = Properties.Resources.Meters_Prfrd;
            }
        }

        private void PickMeter_Load(object sender, EventArgs e)
        {
            meterNameCombo.SelectedIndex = 0;
            if (meterNames != null)
            {
                // The loop stops at Length - 1, so the last name is not added: three names add two
                // entries.
                for (int cnt = 0; cnt < meterNames.Length - 1; cnt++)
                    meterNameCombo.Items.Add(meterNames[cnt]);
            }
            else
            {
                // Without meter names the form cannot work, so the whole application exits.
                MessageBox.Show("Could not load your profile. Please try again later");
                Application.Exit();
            }
               
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // Subtracting one undoes the placeholder offset; the placeholder gives -1 and is
            // rejected.
            int idFound = meterNameCombo.SelectedIndex - 1;
            if (meterSelected && idFound> -1)
            {
                string meterName = meterNameCombo.Text;
                string[] meterNameArray;
                string[] meterUnitArray;
                HomePage myHomePage;

                meterNameArray = meterName.Split(' ');
                meterName = meterNameArray[0];

                // The matching unit entry is split on commas and its second field is passed on, so
                // "x,y" gives "y"; an entry without a comma throws.
                meterUnitArray = meterUnits[meterNameCombo.SelectedIndex - 1].Split(',');

                myHomePage = new HomePage();
                // This form is hidden, not closed, so closing the home page closes it too.
                myHomePage.FormClosed += new FormClosedEventHandler(closeAllForms);
                myHomePage.setUserInfo(uid, fName, lName, zip, dob, meterName, meterUnitArray[1],mType);

                myHomePage.setPorts(beforePorts);
                this.Hide();
                myHomePage.Show();
            }
            else
            {
                MessageBox.Show("Please select your meter", "Attention");
            }
        }

    }
}
