using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrivaRen.Tests
{
    /// <summary>
    /// Answers the modal windows (message boxes, file dialogs, modal forms) that an action opens,
    /// so the action does not block: a timer on the UI thread keeps ticking inside their modal
    /// loops and gives each new modal window the next answer, in order.
    /// An answer is a button text ("Yes", "OK"), a file name (typed into a file dialog, which is
    /// then accepted), or an Action&lt;Form&gt; that works the form itself.
    /// </summary>
    public static class UiHelper
    {
        /// <summary>
        /// Runs the action and returns the texts of the modal windows it opened (the message of a
        /// message box, the title of any other window).
        /// </summary>
        public static List<string> Answer(Action action, params object[] answers)
        {
            List<string> seen = new List<string>();
            HashSet<Form> handled = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            int next = 0;
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !handled.Contains(f));
                    if (form == null || next >= answers.Length)
                    {
                        return;
                    }
                    handled.Add(form);
                    object answer = answers[next++];
                    var text = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    seen.Add(text != null ? (string)text.GetValue(form) : form.Text);
                    if (answer is Action<Form> work)
                    {
                        work(form);
                        return;
                    }
                    ComboBox fileName = Controls(form).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                    if (fileName != null)
                    {
                        fileName.Text = (string)answer;
                        Click(form, "Save", "Open");
                    }
                    else
                    {
                        Click(form, (string)answer);
                    }
                };
                timer.Start();
                action();
            }
            return seen;
        }

        /// <summary>
        /// Clicks the first button of the form whose text is one of the given texts.
        /// </summary>
        public static void Click(Form form, params string[] texts)
        {
            Controls(form).OfType<Button>().First(b => texts.Contains(b.Text.Replace("&", ""))).PerformClick();
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Controls(child))
                {
                    yield return grandChild;
                }
            }
        }
    }
}
