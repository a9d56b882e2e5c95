using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace FCpro.Tests
{
    /// <summary>
    /// Runs Windows Forms code on one thread set up as Program.Main sets up the tray program's,
    /// and answers the modal dialogs that the code opens.
    /// </summary>
    internal static class Ui
    {
        private static readonly BlockingCollection<Action> actions = new BlockingCollection<Action>();

        static Ui()
        {
            Thread thread = new Thread(() =>
            {
                Application.EnableVisualStyles();
                WindowsFormsSynchronizationContext.AutoInstall = false;
                foreach (Action action in actions.GetConsumingEnumerable()) action();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        public static T Run<T>(Func<T> func)
        {
            T result = default(T);
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                actions.Add(() =>
                {
                    try
                    {
                        result = func();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    done.Set();
                });
                if (!done.Wait(120000)) throw new TimeoutException("The UI thread did not answer.");
            }
            if (error != null) throw new TargetInvocationException(error);
            return result;
        }

        public static void Run(Action action)
        {
            Run<object>(() => { action(); return null; });
        }

        /// <summary>
        /// Answers each modal dialog that opens while the returned timer runs: answer gets the dialog
        /// and its text (a message box's text included) and returns the DialogResult to close it with.
        /// </summary>
        public static System.Windows.Forms.Timer Answer(Func<Form, string, DialogResult> answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (dialog == null) return;
                // Mono's message box draws its text, which it keeps in msgbox_text.
                FieldInfo message = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                string text = String.Join("|", new[] { dialog.Text, message == null ? "" : (string)message.GetValue(dialog) }.Concat(dialog.Controls.Cast<Control>().Select(c => c.Text)));
                dialog.DialogResult = answer(dialog, text);
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// A private field of the form, as the designer declares it.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }
    }
}
