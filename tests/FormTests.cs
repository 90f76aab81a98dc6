/*
 * These tests drive the program's forms through Ui as a user would: they show LandingPage, fill
 * its text boxes, click buttons and links, then check message box texts, the next visible form and
 * database rows. Sign-in leads to PickMeter and then HomePage. The forgot-password link leads to
 * PasswordReset, which returns to LandingPage after a successful change. Each step expects the
 * previous form to be hidden and the next one to be visible, while refused input keeps the current
 * form open. The tests rely on users ann and bob and their meters being in the database.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PrilaLio.myClassFun;
using Xunit;

namespace PrilaLio.Tests
{
    [Collection("app")]
    public class FormTests : IDisposable
    {
        public void Dispose()
        {
            Ui.closeAll();
        }

        static LandingPage landing()
        {
            // The page is shown so that Ui.open and the Visible checks can see it.
            LandingPage page = new LandingPage();
            page.Show();
            return page;
        }

        /// <summary>
        /// expected is the number of message boxes to wait for. The default of 0 only pumps briefly
        /// and returns whatever appeared, so a successful sign-in gives an empty list.
        /// </summary>
        static System.Collections.Generic.List<string> signIn(LandingPage page, string user, string password, int expected = 0)
        {
            Ui.find<TextBox>(page, "username").Text = user;
            Ui.find<TextBox>(page, "pwd").Text = password;
            return Ui.messages(() => Ui.find<Button>(page, "signInBtn").PerformClick(), expected);
        }

        static void clickLink(Form form, string name)
        {
            LinkLabel link = Ui.find<LinkLabel>(form, name);
            // LinkLabel has no public method that raises LinkClicked, so the protected
            // OnLinkClicked is invoked through reflection with the label's first link.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }

        [Fact]
        public void startMakesTheEightTablesAndShowsTheLandingPage()
        {
            // The database file sits in a myDB folder beside the executable.
            Assert.Equal(Path.Combine(Application.StartupPath, "myDB", "prodigy.db"), myOther.my_DB.db_String);
            // sqlite_sequence is excluded because SQLite creates it itself for autoincrement
            // columns, and sorting the names keeps the expected text stable.
            Assert.Equal("Meter_Info\nProfile_Info\nUser_BG_Target\nUser_Comments\nUser_Glucose_Readings\nUser_Glucose_Readings_MMOL\nUser_Meter_Data\nUser_Schedule\n",
                Db.text("select name from sqlite_master where type = 'table' and name <> 'sqlite_sequence' order by name"));
            Assert.True(landing().Visible);
        }

        [Fact]
        public void signInOpensPickMeterWithTheUsersMeters()
        {
            LandingPage page = landing();
            Assert.Empty(signIn(page, "ann", "secret"));
            PickMeter pick = Ui.open<PickMeter>();
            // The first combo item is a Select prompt, followed by the signed-in user's meters.
            Assert.Equal(new[] { "Select", "Kitchen - Autocode", "Travel - Voice" }, Ui.find<ComboBox>(pick, "meterNameCombo").Items.Cast<string>());
            Assert.False(page.Visible);
        }

        [Fact]
        public void signInRefusesAWrongPasswordOrAnEmptyField()
        {
            LandingPage page = landing();
            // expected 1 waits for the message box, and an empty password field gets its own
            // message.
            Assert.Equal(new[] { "The username or password is not correct" }, signIn(page, "ann", "wrong", 1));
            Assert.Equal(new[] { "Please enter your username and password" }, signIn(page, "ann", "", 1));
            // No PickMeter may open after a refused sign-in.
            Assert.Null(Ui.open<PickMeter>());
            Assert.True(page.Visible);
        }

        [Fact]
        public void forgotPasswordLinkOpensPasswordReset()
        {
            LandingPage page = landing();
            clickLink(page, "forgotPwdLink");
            Assert.Equal("Reset Password", Ui.open<PasswordReset>().Text);
            Assert.False(page.Visible);
        }

        [Fact]
        public void pickingAMeterShowsItsPictureAndOkOpensTheHomePage()
        {
            signIn(landing(), "ann", "secret");
            PickMeter pick = Ui.open<PickMeter>();
            // Clicking OK while the Select prompt is still chosen must only warn.
            Assert.Equal(new[] { "Please select your meter" }, Ui.messages(() => Ui.find<Button>(pick, "okBtn").PerformClick()));

            // Index 2 is the Travel meter, whose mmol/L unit must appear on the home page label.
            Ui.find<ComboBox>(pick, "meterNameCombo").SelectedIndex = 2;
            Assert.NotNull(Ui.find<PictureBox>(pick, "selMeterPicture").Image);
            Ui.find<Button>(pick, "okBtn").PerformClick();

            HomePage home = Ui.open<HomePage>();
            Assert.Equal("Welcome, Ann Lee", Ui.find<Label>(home, "welcomeLabel").Text);
            Assert.Equal("Meter: Travel (Voice, mmol/L)", Ui.find<Label>(home, "meterLabel").Text);
            Assert.False(pick.Visible);
        }

        static PasswordReset resetForm(string user, string question, string answer, string password, string confirm)
        {
            clickLink(landing(), "forgotPwdLink");
            PasswordReset reset = Ui.open<PasswordReset>();
            Ui.find<TextBox>(reset, "username").Text = user;
            // Setting SelectedItem only selects something if the text equals one of the combo's
            // items.
            Ui.find<ComboBox>(reset, "questionsCombo").SelectedItem = question;
            Ui.find<TextBox>(reset, "answer").Text = answer;
            Ui.find<TextBox>(reset, "pwd").Text = password;
            Ui.find<TextBox>(reset, "confirmPwd").Text = confirm;
            return reset;
        }

        [Fact]
        public void passwordResetChangesThePasswordAndTheNewOneSignsIn()
        {
            // The new password must be stored exactly as entered.
            PasswordReset reset = resetForm("bob", "What is your father's middle name?", "LEE", "fresh", "fresh");
            Assert.Equal(new[] { "Your password has been changed successfully. Please login with your new password" },
                Ui.messages(() => Ui.find<Button>(reset, "submitBtn").PerformClick()));
            Assert.Equal("fresh\n", Db.text("select Password from Profile_Info where Username = 'bob'"));

            // After a successful reset the landing page comes back and the reset form is hidden.
            LandingPage page = Ui.open<LandingPage>();
            Assert.False(reset.Visible);
            signIn(page, "bob", "fresh");
            Assert.NotNull(Ui.open<PickMeter>());
        }

        [Fact]
        public void passwordResetRefusesAWrongAnswerOrUnmatchedPasswords()
        {
            PasswordReset reset = resetForm("ann", "What is your mother's maiden name?", "Jones", "new", "new");
            // The expected text ends with a line break, just as the message is shown.
            Assert.Equal(new[] { "The security question/answer entered is not correct\n" }, Ui.messages(() => Ui.find<Button>(reset, "submitBtn").PerformClick()));
            // With the answer changed to smith, the only message is the mismatch one, so this
            // answer passes the check and the unequal passwords are caught next.
            Ui.find<TextBox>(reset, "answer").Text = "smith";
            Ui.find<TextBox>(reset, "confirmPwd").Text = "neu";
            Assert.Equal(new[] { "Password and confirm password must be the same" }, Ui.messages(() => Ui.find<Button>(reset, "submitBtn").PerformClick()));
            // The stored password stays secret and the form remains open after both refusals.
            Assert.Equal("secret\n", Db.text("select Password from Profile_Info where Username = 'ann'"));
            Assert.True(reset.Visible);
        }
    }
}
