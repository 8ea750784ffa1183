using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BrivaRen.Tests
{
    /// <summary>
    /// Opens the main window and its screens, and answers the windows an action opens (message
    /// boxes, file dialogs, forms) so the action does not block: a timer on the UI thread keeps
    /// ticking inside their modal loops and gives each window that shows up the next answer, in
    /// order. Windows that show up after the last answer are left to do their job by themselves.
    /// </summary>
    public static class UiHelper
    {
        /// <summary>Shows a main window and, when a button is named, opens that button's screen.</summary>
        public static frmMain Open(string button = null)
        {
            frmMain main = new frmMain();
            main.Show();
            Application.DoEvents();
            if (button != null)
            {
                TestDb.Field<Button>(main, button).PerformClick();
                Application.DoEvents();
            }
            return main;
        }

        /// <summary>The screen the main window shows.</summary>
        public static T Screen<T>(frmMain main) where T : Form
        {
            return (T)TestDb.Field<Panel>(main, "pnlMain").Controls[0];
        }

        public static readonly Action<Form> Yes = Press(DialogResult.Yes);
        public static readonly Action<Form> No = Press(DialogResult.No);
        public static readonly Action<Form> OK = Press(DialogResult.OK);
        /// <summary>For a window that does its job and closes by itself.</summary>
        public static readonly Action<Form> Leave = f => { };

        /// <summary>
        /// Runs the action and returns the texts of the windows answered (the message of a message
        /// box, the name of any other window); fails when an answer found no window.
        /// </summary>
        public static List<string> Answer(Action action, params Action<Form>[] answers)
        {
            HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            List<string> texts = new List<string>();
            int next = 0;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.TopLevel && !seen.Contains(x));
                    if (f == null || next == answers.Length) return;
                    seen.Add(f);
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    texts.Add(text != null ? (string)text.GetValue(f) : f.Name);
                    f.BeginInvoke(answers[next++], f);
                };
                timer.Start();
                action();
            }
            Assert.True(next == answers.Length, "windows met: " + string.Join(" / ", texts));
            return texts;
        }

        public static Action<Form> Press(DialogResult result)
        {
            return f => f.DialogResult = result;
        }

        /// <summary>Types the file name into a file dialog and saves or opens.</summary>
        public static Action<Form> FileName(string path)
        {
            return f =>
            {
                ComboBox name = All(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Text = path;
                All(f).OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            };
        }

        static IEnumerable<Control> All(Control owner)
        {
            return owner.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }
    }
}
