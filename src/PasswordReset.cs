/*
 * Resets a user's password after checking their username, security question and answer against the
 * Profile_Info table. Submit first runs validateForm, which collects every problem into the errors
 * field and shows them together in one message box. Only when errors stays empty does the click
 * handler write the new password through the shared myOther helper. On success or cancel, the form
 * hides itself and shows a LandingPage, and closing that page also closes this hidden form.
 */
using System;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PrilaLio.myClassFun;
using System.Configuration;

namespace PrilaLio
{
    public class PasswordReset : Form
    {
        private Label usernameLabel;
        private TextBox username;
        private Label passwordLabel;
        private TextBox pwd;
        private Button submitBtn;
        private Label Title;
      
        private ComboBox questionsCombo;
        private TextBox answer;
        private Label answerLabel;
        private Label questionLabel;
        private Button cancelBtn;
        private Label label1;
        private TextBox confirmPwd;

        /// <summary>
        /// Holds the validation messages; validateForm rebuilds it on every submit, and an empty
        /// string is the only signal that the update may run.
        /// </summary>
        private String errors="";
        private string conStr = ConfigurationManager.ConnectionStrings["localConnectionString"].ConnectionString;
        private dbConnectivity dbConnection = new dbConnectivity();
        private IContainer components = null;
    

        public PasswordReset()
        {
            InitializeComponent(); 
        }

        /// <summary>
        /// This form is only hidden when it opens the landing page, so this handler, attached to
        /// that page's FormClosed event, closes this form with it.
        /// </summary>
        private void closeAllForms(object sender, FormClosedEventArgs e)
        {
            this.Close();
        }

        private void submitBtn_Click(object sender, EventArgs e)
        {
            validateForm();
            // Nothing is written unless every field check and the database lookup passed.
            if (errors.Equals(""))
            { 
                // The myOther dictionaries are shared state, so they are cleared first to keep
                // keys left by earlier calls out of this update.
                myOther.sqliteIndfo.Clear();
                myOther.sqliteIndfo["Password"] = pwd.Text;
                myOther.dicCondition.Clear();
                myOther.dicCondition["username"] = username.Text; 
                
                // Sets Password in Profile_Info for the row whose username matches; the returned
                // flag alone decides which message follows.
                myOther.isOK = myOther.my_DB.upLoadData("Profile_Info", myOther.sqliteIndfo, myOther.dicCondition);
                if (myOther.isOK)
                {
                    MessageBox.Show("Your password has been changed successfully. Please login with your new password", "Saved");
                    LandingPage myLandingPage = new LandingPage();
                    myLandingPage.setFlag("createCancel");
                    myLandingPage.FormClosed += new FormClosedEventHandler(closeAllForms);
                    this.Hide();
                    myLandingPage.Show();
                }
                else
                {
                    MessageBox.Show("Could not change your password. Please try again later", "Save failed");
                }
                
            }

        }

        /// <summary>
        /// Adds every failed check to errors instead of stopping at the first one, so the user sees
        /// all problems at once.
        /// </summary>
        private void validateForm()
        {
            errors = "";
            
            bool errorFound = false;
            int passwordIndex;
           

            if (username.Text.Equals(""))
                errors += "Please enter your username\n";
            // The username is placed between single quotes in the query below, so an apostrophe in
            // it is rejected here.
            if (username.Text.Contains('\''))
                errors += "' is not allowed in username\n";

            if (questionsCombo.Text.Equals(""))
                errors += "Please select your security question\n";

            if (answer.Text.Equals(""))
                errors += "Please fill an answer for your security question\n";

            if (answer.Text.Contains('\'')) 
                errors += "' is not allowed in security answer\n";

            // The database is queried only when the username, question and answer fields passed
            // their basic checks.
            if (errors.Equals(""))
            {
                string sql = "Select SecurityQuestion, Answer from Profile_Info where username ='" + username.Text + "'";

                string securityQuestionRetrieved = string.Empty;
                string securityAnswerRetrieved = string.Empty;
                Boolean result = false;

                try
                {
                    result = myOther.my_DB.checkDuplicate(sql, ref securityQuestionRetrieved, ref securityAnswerRetrieved);
                    if (result)
                    {
                        // A stored question has its colons turned back into apostrophes before
                        // comparing, so "what is your mother:s maiden name?" becomes "what is your
                        // mother's maiden name?".
                        if (securityQuestionRetrieved.Contains(':'))
                            securityQuestionRetrieved = securityQuestionRetrieved.Replace(':', '\'');

                        // Only the typed values are lowercased, so a stored question or answer
                        // with any capital letter can never match.
                        if (!questionsCombo.Text.ToLower().Equals(securityQuestionRetrieved) ||
                            !answer.Text.ToLower().Equals(securityAnswerRetrieved))
                            errors += "The security question/answer entered is not correct\n";
                    }
                    else
                    {
                        errors += "This user does not exist. Please make sure you have entered the right username\n";
                    }
                }
                catch (Exception e)
                {
                    // Any lookup failure adds an error, so the password is not changed; only
                    // messages starting with "Cannot open" also show the database-access notice.
                    System.Diagnostics.Debug.WriteLine("Edit Profile, Database Exception: " + e.Message);
                    if (e.Message.StartsWith("Cannot open"))
                        MessageBox.Show("Could not access the database. Please contact Customer Care/Technical Support at 1-800-555-0100.");
                    errors += "The security question/answer could not be checked. Please try again later\n";
                }
            }

            // The password checks run even when earlier checks failed, so their messages join the
            // same list.
            if (pwd.Text.Equals("")) errors += "Please enter your password\n";
            if (pwd.Text.Contains('\'')) errors += "' is not allowed in password\n";

            // Different lengths fail at once; otherwise the characters are compared by position,
            // so "abc" against "abd" fails at index 2.
            if (pwd.Text.Length!=confirmPwd.Text.Length)
                errorFound=true;
            else
            {
                passwordIndex = 0;
                while (passwordIndex < pwd.Text.Length)
                {
                    if (!pwd.Text[passwordIndex].Equals(confirmPwd.Text[passwordIndex])) errorFound = true;
                    passwordIndex++;
                }

            }
            if (errorFound) errors += "Password and confirm password must be the same";
            errorFound = false;

            // All collected messages are shown in a single box, one per line.
            if (!errors.Equals(""))
                MessageBox.Show(errors, "Errors found");
        }


        /// <summary>
        /// Returns to a new landing page with the same flag and close link as a successful reset,
        /// leaving the password unchanged.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            LandingPage myLandingPage = new LandingPage();
            myLandingPage.setFlag("createCancel");
            
            myLandingPage.FormClosed += new FormClosedEventHandler(closeAllForms);
            this.Hide();
            myLandingPage.Show();
        }

        private void PasswordReset_Load(object sender, EventArgs e)
        {
            // The combo box uses DropDownList style, so choosing index 0 makes the first question
            // the default and its text never empty.
            questionsCombo.SelectedIndex = 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: six fixed security questions, both password boxes masked with '*',
        /// 50-character limits on the text boxes, and the Submit, Cancel and Load handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PasswordReset));
            this.usernameLabel = new Label();
            this.username = new TextBox();
            this.passwordLabel = new Label();
            this.pwd = new TextBox();
            this.submitBtn = new Button();
            this.Title = new Label();
            this.questionsCombo = new ComboBox();
            this.answer = new TextBox();
            this.answerLabel = new Label();
            this.questionLabel = new Label();
            this.cancelBtn = new Button();
            this.label1 = new Label();
            this.confirmPwd = new TextBox();
            this.SuspendLayout();
            // 
            // usernameLabel
            // 
            this.usernameLabel.AutoSize = true;
            this.usernameLabel.BackColor = Color.Transparent;
            this.usernameLabel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.usernameLabel.ForeColor = SystemColors.ControlText;
            this.usernameLabel.Location = new Point(188, 79);
            this.usernameLabel.Name = "usernameLabel";
            this.usernameLabel.Size = new Size(82, 16);
            this.usernameLabel.TabIndex = 68;
            this.usernameLabel.Text = "*Username: ";
            // 
            // username
            // 
            this.username.AccessibleName = "Username";
            this.username.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.username.Location = new Point(274, 77);
            this.username.MaxLength = 50;
            this.username.Name = "username";
            this.username.Size = new Size(208, 22);
            this.username.TabIndex = 69;
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.BackColor = Color.Transparent;
            this.passwordLabel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.passwordLabel.ForeColor = SystemColors.ControlText;
            this.passwordLabel.Location = new Point(158, 194);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new Size(109, 16);
            this.passwordLabel.TabIndex = 70;
            this.passwordLabel.Text = "*New Password: ";
            // 
            // pwd
            // 
            this.pwd.AccessibleName = "Password";
            this.pwd.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.pwd.Location = new Point(273, 191);
            this.pwd.MaxLength = 50;
            this.pwd.Name = "pwd";
            this.pwd.PasswordChar = '*';
            this.pwd.Size = new Size(208, 22);
            this.pwd.TabIndex = 72;
            // 
            // submitBtn
            // 
            this.submitBtn.AccessibleName = "Submit";
            this.submitBtn.BackColor = Color.LightSteelBlue;
            this.submitBtn.BackgroundImage = ((Image)(resources.GetObject("submitBtn.BackgroundImage")));
            this.submitBtn.FlatStyle = FlatStyle.Flat;
            this.submitBtn.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.submitBtn.ForeColor = SystemColors.ActiveCaptionText;
            this.submitBtn.Location = new Point(363, 287);
            this.submitBtn.Name = "submitBtn";
            this.submitBtn.Size = new Size(119, 25);
            this.submitBtn.TabIndex = 74;
            this.submitBtn.Text = "Submit";
            this.submitBtn.UseVisualStyleBackColor = false;
            this.submitBtn.Click += new EventHandler(this.submitBtn_Click);
            // 
            // Title
            // 
            this.Title.AutoSize = true;
            this.Title.BackColor = Color.Transparent;
            this.Title.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.Title.ForeColor = SystemColors.ControlText;
            this.Title.Location = new Point(115, 33);
            this.Title.Name = "Title";
            this.Title.Size = new Size(485, 16);
            this.Title.TabIndex = 73;
            this.Title.Text = "Please enter the requested information below to reset your password.";
            // 
            // questionsCombo
            // 
            this.questionsCombo.AccessibleName = "Security Question";
            this.questionsCombo.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.questionsCombo.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.questionsCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.questionsCombo.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.questionsCombo.Items.AddRange(new object[] {
            "Which city were you born in?",
            "What is your mother's maiden name?",
            "What is your father's middle name?",
            "What is your favorite pet's name?",
            "What is your favorite color?",
            "Who was your childhood hero?"});
            this.questionsCombo.Location = new Point(273, 115);
            this.questionsCombo.Name = "questionsCombo";
            this.questionsCombo.Size = new Size(282, 24);
            this.questionsCombo.TabIndex = 70;
            // 
            // answer
            // 
            this.answer.AccessibleName = "Answer";
            this.answer.BackColor = SystemColors.Window;
            this.answer.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.answer.Location = new Point(273, 154);
            this.answer.MaxLength = 50;
            this.answer.Name = "answer";
            this.answer.Size = new Size(191, 22);
            this.answer.TabIndex = 71;
            // 
            // answerLabel
            // 
            this.answerLabel.AutoSize = true;
            this.answerLabel.BackColor = Color.Transparent;
            this.answerLabel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.answerLabel.Location = new Point(207, 157);
            this.answerLabel.Name = "answerLabel";
            this.answerLabel.Size = new Size(60, 16);
            this.answerLabel.TabIndex = 120;
            this.answerLabel.Text = "*Answer:";
            // 
            // questionLabel
            // 
            this.questionLabel.AutoSize = true;
            this.questionLabel.BackColor = Color.Transparent;
            this.questionLabel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.questionLabel.Location = new Point(147, 118);
            this.questionLabel.Name = "questionLabel";
            this.questionLabel.Size = new Size(120, 16);
            this.questionLabel.TabIndex = 119;
            this.questionLabel.Text = "*Security Question:";
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackgroundImage = ((Image)(resources.GetObject("cancelBtn.BackgroundImage")));
            this.cancelBtn.FlatStyle = FlatStyle.Flat;
            this.cancelBtn.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.cancelBtn.ForeColor = SystemColors.ActiveCaptionText;
            this.cancelBtn.Location = new Point(249, 287);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new Size(75, 25);
            this.cancelBtn.TabIndex = 75;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = SystemColors.ControlText;
            this.label1.Location = new Point(140, 228);
            this.label1.Name = "label1";
            this.label1.Size = new Size(127, 16);
            this.label1.TabIndex = 164;
            this.label1.Text = "*Confirm Password: ";
            // 
            // confirmPwd
            // 
            this.confirmPwd.AccessibleName = "Password";
            this.confirmPwd.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.confirmPwd.Location = new Point(273, 225);
            this.confirmPwd.MaxLength = 50;
            this.confirmPwd.Name = "confirmPwd";
            this.confirmPwd.PasswordChar = '*';
            this.confirmPwd.Size = new Size(208, 22);
            this.confirmPwd.TabIndex = 73;
            // 
            // PasswordReset
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = Properties.Resources.bckgrnd;
            this.ClientSize = new Size(729, 404);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.confirmPwd);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.questionsCombo);
            this.Controls.Add(this.answer);
            this.Controls.Add(this.answerLabel);
            this.Controls.Add(this.questionLabel);
            this.Controls.Add(this.Title);
            this.Controls.Add(this.submitBtn);
            this.Controls.Add(this.usernameLabel);
            this.Controls.Add(this.username);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.pwd);
            this.Name = "PasswordReset";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Reset Password";
            this.Load += new EventHandler(this.PasswordReset_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
