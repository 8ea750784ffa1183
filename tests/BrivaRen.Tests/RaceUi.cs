using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BrivaRen.Tests
{
    /// <summary>
    /// Answers the windows a race job opens: each window that shows up while the job runs gets the
    /// next answer. Returns the texts of the message boxes met on the way.
    /// </summary>
    static class RaceUi
    {
        public static List<string> Run(Action job, params Action<Form>[] answers)
        {
            HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            List<string> texts = new List<string>();
            int next = 0;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && !seen.Contains(x));
                    if (f == null) return;
                    seen.Add(f);
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    texts.Add(text != null ? (string)text.GetValue(f) : f.Name);
                    Action<Form> answer = next < answers.Length ? answers[next] : (x => x.Close());
                    next++;
                    f.BeginInvoke(answer, f);
                };
                timer.Start();
                job();
            }
            Assert.True(next == answers.Length, "windows met: " + string.Join(" / ", texts));
            return texts;
        }

        public static Action<Form> Press(DialogResult result)
        {
            return f => f.DialogResult = result;
        }

        /// <summary>Types the file name into a file dialog and saves.</summary>
        public static Action<Form> SaveAs(string path)
        {
            return f =>
            {
                ComboBox name = All(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Text = path;
                All(f).OfType<Button>().First(b => b.Text == "Save").PerformClick();
            };
        }

        public static T Find<T>(Control owner, string name) where T : Control
        {
            return (T)All(owner).First(c => c.Name == name);
        }

        static IEnumerable<Control> All(Control owner)
        {
            return owner.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }
    }
}
