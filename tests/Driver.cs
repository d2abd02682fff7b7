using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QC_Editor.Tests
{
    // Drives a shown MainForm as a user would, through its own menu items and dialogs,
    // on an STA thread as Program.Main runs it. Every dialog the form opens is closed
    // from a timer with Answer, and its caption (and a message box's text) is kept in Boxes.
    sealed class Driver : IDisposable
    {
        public readonly MainForm Form = new MainForm();
        public readonly List<string> Boxes = new List<string>();
        public DialogResult Answer = DialogResult.OK;
        /// <summary>
        /// ShowDialog blocks until its dialog closes. This timer still ticks inside the modal loop
        /// and closes it every 100 ms.
        /// </summary>
        readonly System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };

        Driver()
        {
            Form.Show();
            closer.Tick += (s, e) =>
            {
                // Works on a copy, since closing dialogs changes OpenForms.
                foreach (Form dialog in new ArrayList(Application.OpenForms))
                {
                    if (!dialog.Modal)
                        continue;
                    // Only message box forms have this private field. Other dialogs are recorded
                    // by caption alone.
                    var text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Boxes.Add(dialog.Text + (text == null ? "" : ": " + text.GetValue(dialog)));
                    dialog.DialogResult = Answer;
                }
            };
            closer.Start();
        }

        // Mono posts every form's background work back to the thread that first made a form,
        // so all tests run on one thread that lives as long as the test run.
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Driver()
        {
            var thread = new Thread(() =>
            {
                foreach (var test in work.GetConsumingEnumerable())
                    test();
            });
            // As a background thread it does not keep the process alive once the run ends.
            thread.IsBackground = true;
            // Windows Forms dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action<Driver> test)
        {
            Exception failure = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        using (var driver = new Driver())
                            test(driver);
                    }
                    catch (Exception e) { failure = e; }
                    done.Set();
                });
                done.Wait();
            }
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        public T Get<T>(string field)
        {
            // A wrong name makes GetField return null, which throws here.
            return (T)typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Click(string menuItem)
        {
            Get<ToolStripMenuItem>(menuItem).PerformClick();
        }

        public void FileOk(string dialog, string fileName)
        {
            var fileDialog = Get<FileDialog>(dialog);
            fileDialog.FileName = fileName;
            // Runs the form's FileOk handler without showing the dialog.
            typeof(FileDialog).GetMethod("OnFileOk", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fileDialog, new object[] { new System.ComponentModel.CancelEventArgs() });
        }

        /// <summary>
        /// Pumping lets timers and worker completion run on this thread. The condition is checked
        /// once more at the end.
        /// </summary>
        public bool PumpUntil(Func<bool> done, int milliseconds = 15000)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        public void Dispose()
        {
            closer.Dispose();
            // Skipped when the test already closed the form.
            if (!Form.IsDisposed)
                Form.Close();
        }
    }
}
