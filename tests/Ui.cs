/*
 * Test helpers that drive the program's forms through reflection and stand in for its
 * surroundings. Ui reads and sets private fields, invokes private handlers, rewrites the cache
 * file and deletes the settings file beside the program's assembly, and points an environment
 * variable at a temporary file of fix lines. Dialogs runs a 50 ms WinForms timer that finds a
 * shown modal form, records its message or title, and answers it with the next queued action or
 * with OK. Parallel test runs are switched off because the tests share those files, that variable
 * and the open forms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BasicGPSOuput;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BasicGPS.Tests
{
    // Reaches the forms' own controls and handlers, and the files the program keeps beside its exe.
    static class Ui
    {
        /// <summary>
        /// Takes in private and static members, so the helpers reach whatever a form declares.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object o, string field) => (T)o.GetType().GetField(field, Any).GetValue(o);
        public static object Call(object o, string method, params object[] args) => o.GetType().GetMethod(method, Any).Invoke(o, args);
        /// <summary>
        /// Passes the form as sender, matching an (object, EventArgs) handler signature.
        /// </summary>
        public static void Click(object form, string handler) => Call(form, handler, form, EventArgs.Empty);
        // as a user's click: under Mono setting Checked does not raise CheckStateChanged
        public static void Press(object form, string control) => Call(Get<Control>(form, control), "OnClick", EventArgs.Empty);
        public static string Text(object form, string control) => Get<Control>(form, control).Text;
        public static void Type(object form, string control, string text) => Get<Control>(form, control).Text = text;

        /// <summary>
        /// Resolves against the folder of the assembly declaring Target, not the test's base
        /// directory.
        /// </summary>
        public static string Beside(string file) => Path.Combine(Path.GetDirectoryName(typeof(Target).Assembly.Location), file);
        public static string Data(string file) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", file);
        /// <summary>
        /// Reads the file again on every access, so it shows what the program last wrote.
        /// </summary>
        public static string Caches => File.ReadAllText(Beside("PositionsFile.gpsd"));

        // a fresh install: the shipped cache file holding these entries, and no settings saved
        public static void Reset(params string[] caches)
        {
            // Entries are joined with "|"; with no arguments the file is left empty.
            File.WriteAllText(Beside("PositionsFile.gpsd"), string.Join("|", caches));
            File.Delete(Beside("BasicGPS.opts"));
        }

        public static SetupOptions Settings(string disUnits = "Kilometers", string posUnits = "Decimal", string audio = "AudioOFF",
            string nameOnScreen = "NoName", string division = "DIV1", string hideAlt = "show")
        {
            SetupOptions options = new SetupOptions();
            options.disUnits = disUnits;
            options.posUnits = posUnits;
            options.audio = audio;
            options.nameOnScreen = nameOnScreen;
            options.division = division;
            options.hideAlt = hideAlt;
            // update() runs only after all six fields are set.
            options.update();
            return options;
        }

        public static void Fixes(params string[] lines)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            // The variable is process-wide and keeps this path until the next call.
            Environment.SetEnvironmentVariable("BASICGPS_FIXES", path);
        }
    }

    // Answers, one after another, the modal windows that a handler opens, and keeps what each said;
    // one that no answer waits for is closed with OK, so that no test hangs on it.
    sealed class Dialogs : IDisposable
    {
        public readonly List<string> Said = new List<string>();
        readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
        readonly HashSet<Form> seen = new HashSet<Form>();
        readonly Timer timer = new Timer();
        /// <summary>
        /// Mono's private flag, set once a form's Shown event has been raised.
        /// </summary>
        static readonly FieldInfo Shown = typeof(Form).GetField("shown_raised", BindingFlags.Instance | BindingFlags.NonPublic);

        public Dialogs()
        {
            timer.Interval = 50;
            // Ticks arrive on the UI thread while a modal loop pumps messages, so Answer can run
            // while a handler is blocked in ShowDialog.
            timer.Tick += delegate { Answer(); };
            timer.Start();
        }

        void Answer()
        {
            // Walks from the last opened form back, so the newest dialog is answered first.
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
            {
                Form form = Application.OpenForms[i];
                // under Mono a modal form is visible while its Load runs: wait until it has been shown
                if (!form.Modal || !form.Visible || !(bool)Shown.GetValue(form) || !seen.Add(form))
                {
                    continue;
                }
                // Only Mono's message box form has this field; other dialogs are recorded by their
                // title.
                FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                Said.Add(message != null ? (string)message.GetValue(form) : form.Text);
                // Queued answers go to dialogs in the order they appear; when the queue is empty,
                // the dialog gets OK.
                Action<Form> answer = answers.Count > 0 ? answers.Dequeue() : Ok;
                // later, so that the windows this answer opens get their turn
                form.BeginInvoke((MethodInvoker)delegate
                {
                    try
                    {
                        answer(form);
                    }
                    catch (Exception ex)
                    {
                        // A failing answer is recorded in Said and its form closed, so the modal
                        // loop still ends.
                        Said.Add(ex.ToString());
                        form.Close();
                    }
                });
                // At most one dialog is handled per tick; any other waits for a later tick.
                return;
            }
        }

        public void Answer(params Action<Form>[] more)
        {
            foreach (Action<Form> answer in more)
            {
                answers.Enqueue(answer);
            }
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it, and ShowDialog returns this value.
        /// </summary>
        public static void Ok(Form form) => form.DialogResult = DialogResult.OK;
        public static void Cancel(Form form) => form.DialogResult = DialogResult.Cancel;
        public static void Yes(Form form) => form.DialogResult = DialogResult.Yes;
        public static void No(Form form) => form.DialogResult = DialogResult.No;

        // types the path into Mono's file dialog and presses Open
        public static Action<Form> Open(string path) => form =>
        {
            foreach (Control control in All(form))
            {
                // The exact type check skips ComboBox subclasses; only an editable combo box takes
                // the path.
                if (control.GetType() == typeof(ComboBox) && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
                {
                    control.Text = path;
                }
            }
            // A second pass, so Open is pressed only after every path box has been filled.
            foreach (Control control in All(form))
            {
                if (control is Button && control.Text.Replace("&", "") == "Open")
                {
                    ((Button)control).PerformClick();
                }
            }
        };

        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                // Depth-first, each parent before its children.
                foreach (Control inner in All(child))
                {
                    yield return inner;
                }
            }
        }

        /// <summary>
        /// Once the timer is disposed, no later dialog is answered.
        /// </summary>
        public void Dispose() => timer.Dispose();
    }
}
