/*
 * Runs the editor's compile path end to end through Driver. Each test builds a throwaway tree
 * under the temp folder, points the form's two folder dialogs at it, puts QC text in the editor
 * and clicks Compile, then pumps messages until the background worker is idle and QCTemp.qc is
 * gone. Assertions read the log box, the Cancel/Clear Log button and the message-box captions that
 * Driver records. xUnit builds a new instance per test, so every field is fresh, but the Steam pid
 * file in the temp folder is shared by all tests.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ICSharpCode.TextEditor;
using Microsoft.Win32;
using QC_Editor.Properties;
using Xunit;

namespace QC_Editor.Tests
{
    // Compiles through File > Compile with the studiomdl stand-in copied into a new Input folder,
    // a game folder holding gameinfo.txt, and a pid file that names a live process as Steam's service.
    public class CompileTests : IDisposable
    {
        /// <summary>
        /// This path is the one the service status check reads for "Steam Client Service". Writing
        /// this test process's own id makes the service count as running, because the process stays
        /// alive for the whole test.
        /// </summary>
        static readonly string SteamPid = Path.Combine(Path.GetTempPath(), "Steam Client Service.pid");
        readonly string root, tools, game, models, qc, qcTemp;

        public CompileTests()
        {
            // A random folder name per instance keeps tests from seeing each other's files.
            // Dispose deletes this whole tree.
            root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            tools = Directory.CreateDirectory(Path.Combine(root, "bin tools")).FullName;
            // QCTemp.qc in the tools folder marks a compile in progress. It exists right after
            // Compile is clicked and is gone once the compile ends.
            qcTemp = Path.Combine(tools, "QCTemp.qc");
            game = Directory.CreateDirectory(Path.Combine(root, "game")).FullName;
            models = Directory.CreateDirectory(Path.Combine(root, "models")).FullName;
            // studiomdl.exe must sit in the test output folder. The input folder check refuses a
            // folder without it.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "studiomdl.exe"), Path.Combine(tools, "studiomdl.exe"));
            // Only the existence of gameinfo.txt matters to the output folder check, so a minimal
            // block will do.
            File.WriteAllText(Path.Combine(game, "gameinfo.txt"), "\"GameInfo\" { }");
            // The expected log reports three lines for this file and one for box_idle.smd.
            File.WriteAllText(Path.Combine(models, "box_ref.smd"), "version 1\nnodes\nend\n");
            File.WriteAllText(Path.Combine(models, "box_idle.smd"), "version 1\n");
            // The QC has $cd with the quoted absolute models path, plus $modelname, $cdmaterials,
            // $model and $sequence, so unchanged it passes every QC check. It has no
            // $collisionmodel, so each compile of it also shows the no-collision warning.
            qc = "$cd \"" + models + "\"\n$modelname \"test/box.mdl\"\n$cdmaterials \"models/test\"\n$model \"body\" \"box_ref.smd\"\n$sequence idle \"box_idle.smd\"\n";
            // The pid file is rewritten per test because another test deletes it and leaves it
            // naming a killed process.
            File.WriteAllText(SteamPid, Process.GetCurrentProcess().Id.ToString());
        }

        public void Dispose()
        {
            // The pid file lives outside root, so this delete leaves it in place.
            Directory.Delete(root, true);
        }

        /// <summary>
        /// SelectedPath is set without showing the dialogs. The method returns as soon as the click
        /// is handled, so the compile may still be running.
        /// </summary>
        void Compile(Driver d, string text)
        {
            d.Get<FolderBrowserDialog>("modelInputFolder").SelectedPath = tools;
            d.Get<FolderBrowserDialog>("modelOutputFolder").SelectedPath = game;
            d.Get<TextEditorControl>("textEditorControl1").Text = text;
            d.Click("compileToolStripMenuItem");
        }

        string CompileToTheEnd(Driver d, string text)
        {
            Compile(d, text);
            // Waits up to Driver's default 15 seconds for both conditions and fails the test if
            // they never hold together.
            Assert.True(d.PumpUntil(() => !d.Get<BackgroundWorker>("backgroundThread").IsBusy && !File.Exists(qcTemp)));
            return d.Get<TextBox>("textBox1").Text;
        }

        [Fact]
        public void Compile_RunsStudiomdlInTheBackgroundAndShowsItsLog()
        {
            // Clearing both saved folders first lets the later asserts show that the compile
            // itself stored the folders it used.
            Settings.Default.LastSelectedToolFolder = Settings.Default.LastSelectedGameFolder = "";
            Driver.Run(d =>
            {
                var log = d.Get<TextBox>("textBox1");
                var button = d.Get<Button>("button1");
                Compile(d, qc);
                // These checks run before any message pump, so they see the state the click left
                // behind: temp file written, log panel shown, button offering Cancel.
                Assert.True(File.Exists(qcTemp));
                Assert.True(log.Visible && d.Get<ProgressBar>("progressBar1").Visible && button.Visible);
                Assert.Equal("Compile Log: Fetching Data...", log.Text);
                Assert.Equal("Cancel", button.Text);

                Assert.True(d.PumpUntil(() => !File.Exists(qcTemp)));
                Assert.Equal("Clear Log", button.Text);
                // The expected log has the options line, the game folder, one Processing line per
                // smd with its line count, then Completed with the $modelname value.
                Assert.Equal(new[] {
                    "Options: (none)",
                    "Game folder: " + game,
                    "Processing " + Path.Combine(models, "box_ref.smd") + " (3 lines)",
                    "Processing " + Path.Combine(models, "box_idle.smd") + " (1 lines)",
                    "Completed \"test/box.mdl\"" }, log.Text.Trim().Split('\n'));
                Assert.Equal(tools, Settings.Default.LastSelectedToolFolder);
                Assert.Equal(game, Settings.Default.LastSelectedGameFolder);

                // Clear Log empties the panel before the next compile, so the EndsWith check below
                // sees only the new log.
                button.PerformClick();
                var sequences = "";
                // Each extra $sequence adds one more Processing line, about 2000 in all. The check
                // passes only if output through to Completed still reaches the log.
                for (var i = 0; i < 2000; i++)
                    sequences += "$sequence idle" + i + " \"box_idle.smd\"\n";
                Assert.EndsWith("Completed \"test/box.mdl\"\n", CompileToTheEnd(d, qc + sequences)); // a log longer than the pipe holds
            });
        }

        [Fact]
        public void CommandLineOptions_ReachStudiomdlForEachCombination()
        {
            // Each row lists which menu items are ticked and the options line expected. Ticked
            // flags come out -fullcollide first, then -definebones, then the typed text. With
            // Custom unticked, the typed "-nop4 -verbose" is not passed on, so the last row
            // expects "(none)".
            var combinations = new[] {
                new { bones = true, collide = false, custom = false, options = "-definebones" },
                new { bones = false, collide = true, custom = false, options = "-fullcollide" },
                new { bones = false, collide = false, custom = true, options = "-nop4 -verbose" },
                new { bones = true, collide = false, custom = true, options = "-definebones -nop4 -verbose" },
                new { bones = true, collide = true, custom = false, options = "-fullcollide -definebones" },
                new { bones = false, collide = true, custom = true, options = "-fullcollide -nop4 -verbose" },
                new { bones = true, collide = true, custom = true, options = "-fullcollide -definebones -nop4 -verbose" },
                new { bones = false, collide = false, custom = false, options = "(none)" } };
            Driver.Run(d =>
            {
                foreach (var c in combinations)
                {
                    // Ticks persist on the same form from the previous row, so every ticked item
                    // is unticked before this row's items are set.
                    foreach (var item in new[] { "defineBonesToolStripMenuItem", "fullCollideToolStripMenuItem", "customToolStripMenuItem" })
                        if (d.Get<ToolStripMenuItem>(item).Checked)
                            d.Click(item);
                    if (c.bones) d.Click("defineBonesToolStripMenuItem");
                    if (c.collide) d.Click("fullCollideToolStripMenuItem");
                    if (c.custom) d.Click("customToolStripMenuItem");
                    // The text is typed after the ticks because unticking Custom empties this box.
                    d.Get<TextBox>("textBox2").Text = "-nop4 -verbose";
                    Assert.StartsWith("Options: " + c.options + "\n", CompileToTheEnd(d, qc));
                    // Clear Log after each row keeps the next StartsWith from matching the
                    // previous row's log.
                    d.Get<Button>("button1").PerformClick();
                }
            });
        }

        [Fact]
        public void LogPanel_CancelClearsIt_ClearLogHidesIt_ViewLogShowsItAgain()
        {
            Driver.Run(d =>
            {
                var log = d.Get<TextBox>("textBox1");
                var button = d.Get<Button>("button1");
                Compile(d, qc);
                // Cancel during a running compile hides the panel, button and progress bar, and
                // empties the log.
                button.PerformClick();
                Assert.False(log.Visible || button.Visible || d.Get<ProgressBar>("progressBar1").Visible);
                Assert.Equal("", log.Text);
                // The cancelled compile is still busy (QCTemp.qc is waited on below), so a second
                // Compile only shows the busy warning.
                d.Click("compileToolStripMenuItem");
                Assert.Contains("Warning!: The compiler is currently busy, please wait a moment...", d.Boxes);
                Assert.True(d.PumpUntil(() => !File.Exists(qcTemp)));
                // Cancel threw the log text away, so View Log finds nothing to show.
                d.Click("viewLogToolStripMenuItem");
                Assert.Equal("Alert!: No compile log was found.", d.Boxes[d.Boxes.Count - 1]);

                var text = CompileToTheEnd(d, qc);
                // Clear Log hides the panel but keeps the text, which View Log shows again
                // unchanged.
                button.PerformClick();
                Assert.False(log.Visible || button.Visible);
                d.Click("viewLogToolStripMenuItem");
                Assert.True(log.Visible && button.Visible);
                Assert.Equal(text, log.Text);

                // OnDoubleClick is protected, so it is raised by reflection. Either a double-click
                // or Ctrl+A selects the whole log.
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(log, new object[] { EventArgs.Empty });
                Assert.Equal(text, log.SelectedText);
                log.Select(0, 0);
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(log, new object[] { new KeyEventArgs(Keys.Control | Keys.A) });
                Assert.Equal(text, log.SelectedText);
            });
        }

        [Fact]
        public void SteamNotRunning_CancelStops_RetryStartsSteamAndCompiles()
        {
            var steam = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Steam.exe");
            // SteamExe points at Steam.exe in the test output folder. With the pid file deleted,
            // the status check hits IOException and reports Stopped.
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Valve\Steam"))
                key.SetValue("SteamExe", steam);
            File.Delete(SteamPid);
            Driver.Run(d =>
            {
                // Answering Cancel to the fatal box ends the attempt before QCTemp.qc is written
                // or the log panel opens.
                d.Answer = DialogResult.Cancel;
                Compile(d, qc);
                Assert.Equal(new[] { "Fatal Error!: Steam Service is not running!\n" }, d.Boxes);
                Assert.False(File.Exists(qcTemp) || d.Get<TextBox>("textBox1").Visible);

                // With Retry, the run launches the program registered under SteamExe. That program
                // writes a fresh pid file, and the compile goes on to Completed.
                d.Answer = DialogResult.Retry;
                Compile(d, qc);
                try
                {
                    Assert.True(d.PumpUntil(() => d.Get<TextBox>("textBox1").Text.Contains("Completed")));
                }
                finally
                {
                    // The launched program sleeps forever, so it is killed here even if the wait
                    // failed. The next constructor rewrites the pid file it leaves.
                    if (File.Exists(SteamPid))
                        Process.GetProcessById(int.Parse(File.ReadAllText(SteamPid))).Kill();
                }
            });
        }

        [Fact]
        public void FolderChecks_NameTheMissingFolderOrFile()
        {
            Driver.Run(d =>
            {
                var input = d.Get<FolderBrowserDialog>("modelInputFolder");
                var output = d.Get<FolderBrowserDialog>("modelOutputFolder");
                d.Get<TextEditorControl>("textEditorControl1").Text = qc;
                // Each pair fails a different check in turn: empty input, input without
                // studiomdl.exe, empty output, output without gameinfo.txt. Each check yields one
                // box, in this order.
                foreach (var folders in new[] { new[] { "", game }, new[] { game, game }, new[] { tools, "" }, new[] { tools, tools } })
                {
                    input.SelectedPath = folders[0];
                    output.SelectedPath = folders[1];
                    d.Click("compileToolStripMenuItem");
                }
                Assert.Equal(new[] {
                    "Fatal Error!: Studiomodel Path is not specified, you will not be able to compile!",
                    "Fatal Error!: Studiomdl.exe not found! Change Studiomodel Path!",
                    "Fatal Error!: No Gameinfo Path has been selected!",
                    "Fatal Error!: Gameinfo.txt not found! Change Gameinfo Path!" }, d.Boxes);
                Assert.False(File.Exists(qcTemp));
            });
        }

        [Fact]
        public void OptionsTickedAndTyped_AreRefused()
        {
            Driver.Run(d =>
            {
                // With all three items ticked, typing a flag that a tick already adds is refused.
                // Each attempt shows one box and no compile starts.
                d.Click("defineBonesToolStripMenuItem");
                d.Click("fullCollideToolStripMenuItem");
                d.Click("customToolStripMenuItem");
                d.Get<TextBox>("textBox2").Text = "-definebones";
                Compile(d, qc);
                d.Get<TextBox>("textBox2").Text = "-fullcollide";
                Compile(d, qc);
                Assert.Equal(new[] {
                    "Compiler Error!: You can't run -definebones multiple times! Remove it from the command line.",
                    "Compiler Error!: You can't run -fullcollide multiple times! Remove it from the command line." }, d.Boxes);
            });
        }

        [Fact]
        public void QcChecks_NameWhatTheQcLacks()
        {
            // Each case blanks the text, or turns one directive into "//", or swaps .smd for .dmx.
            // The trailing spaces in "$model " and "$cd " keep $modelname and $cdmaterials
            // untouched; for example "$cd \"" becomes "//\"".
            var cases = new[] {
                new[] { "", "You can't compile a blank file!" },
                new[] { "$sequence", "You need at least one $sequence!" },
                new[] { "$cdmaterials", "You need to specify the material directory $cdmaterials!" },
                new[] { "$modelname", "You need to specify the model directory output $modelname!" },
                new[] { "$model ", "You need to specify the reference model $model!" },
                new[] { ".smd", "No .smd file located, please specify a reference .smd!" },
                new[] { "$cd ", "The smd directory is not specified! Add $cd for path to directory!" } };
            Driver.Run(d =>
            {
                foreach (var c in cases)
                {
                    d.Boxes.Clear();
                    // Each altered QC fails exactly one check, so a single box is expected.
                    Compile(d, c[0] == "" ? "" : qc.Replace(c[0], c[0] == ".smd" ? ".dmx" : "//"));
                    Assert.Equal(new[] { "Fatal Error!: " + c[1] }, d.Boxes);
                    Assert.False(File.Exists(qcTemp));
                }
            });
        }

        [Fact]
        public void CollisionWarnings_ThenCompiles()
        {
            // Nothing appended gives the plain no-collision warning, $includemodel gives its
            // variant, and $collisionmodel gives no box. Every case still compiles to Completed.
            var cases = new[] {
                new[] { "", "Compiler Warning!: No collision has been specified, model will be non-solid in-game." },
                new[] { "$includemodel \"test/anims.mdl\"", "Compiler Warning!: No collision has been specified but includemodel exists, make sure the included model has a physic model (.phy)" },
                new[] { "$collisionmodel \"box_ref.smd\" { }", null } };
            Driver.Run(d =>
            {
                foreach (var c in cases)
                {
                    d.Boxes.Clear();
                    Assert.EndsWith("Completed \"test/box.mdl\"\n", CompileToTheEnd(d, qc + c[0]));
                    Assert.Equal(c[1] == null ? new string[0] : new[] { c[1] }, d.Boxes);
                    d.Get<Button>("button1").PerformClick();
                }
            });
        }
    }
}
