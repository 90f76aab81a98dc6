/*
 * Starts the Windows Forms program: two setup calls on myClassFun.myOther, the second given the
 * Windows user name and startup folder, run before the LandingPage form opens.
 */
using System;
using System.Windows.Forms;

namespace PrilaLio
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            myClassFun.myOther.aboutPathInfo();
            myClassFun.myOther.SetAccess(Environment.UserName, Application.StartupPath);

            
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new LandingPage());
        }
    }
}
