using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PrilaLio.Tests
{
    /// <summary>
    /// Drives the program's forms as a user would: finds controls by name, clicks them, and
    /// answers the message boxes they raise.
    /// </summary>
    static class Ui
    {
        public static T find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static T open<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
        }

        /// <summary>
        /// Runs act and pumps the message loop until the expected number of message boxes has
        /// shown; closes each one and returns their texts.
        /// </summary>
        public static List<string> messages(Action act, int expected = 1)
        {
            List<string> texts = new List<string>();
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 50 };
            closer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.Close();
                }
            };
            closer.Start();
            act();
            DateTime end = DateTime.Now.AddSeconds(expected == 0 ? 0.3 : 10);
            while (DateTime.Now < end && (expected == 0 || texts.Count < expected))
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            closer.Stop();
            closer.Dispose();
            return texts;
        }

        public static void closeAll()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                f.Dispose();
        }
    }
}
