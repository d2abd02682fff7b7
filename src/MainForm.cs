/*
 * Runs a two-pane QC text editor and drives an external model compiler from it. The editable text
 * lives in the ICSharpCode editor control; InitCompile copies it into a hidden read-only
 * RichTextBox, because FindMyWord and FindMyText only search that box. InitCompile checks, in
 * order, that the Steam client service is running, the tool and game folders, the command-line
 * options and the required QC keywords. If they pass, it writes QCTemp.qc into the tool folder and
 * starts the BackgroundWorker. DoWork runs the compiler with arguments built from the three
 * Command Line menu checks and posts its standard output to the log box; RunWorkerCompleted then
 * deletes the temporary file. The shared state (HasCompiled, the log box's visibility and the
 * button's caption) decides whether compiling, cancelling or viewing the log is allowed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;
using QC_Editor.Properties;
using Microsoft.Win32;
using System.Drawing;
using ICSharpCode.TextEditor;

namespace QC_Editor
{
    public class MainForm : Form
    {
        /// <summary>
        /// Settings supply the last folders that passed validation in InitCompile; a folder that no
        /// longer exists falls back to the root of the drive the program started from, so the later
        /// Directory.GetFiles calls get a directory that exists.
        /// </summary>
        public MainForm() // When the program starts...
        {
            InitializeComponent(); // Loads the program
            modelInputFolder.SelectedPath = Settings.Default.LastSelectedToolFolder; // Retains the last selected directory for input (tools)
            modelOutputFolder.SelectedPath = Settings.Default.LastSelectedGameFolder; // Retains the last selected directory for output (game)
            richTextBox1.Text = Resources.NoticeCD; // Sets a custom message text
            textEditorControl1.Text = Resources.NoticeCD; // Also sets the message text for the textbox
            textEditorControl1.Refresh(); // Refreshes the textbox
            richTextBox1.Visible = false; // Make the textbox invisible at startup
            // Only changes colouring; nothing else in the class reads the highlighting mode.
            textEditorControl1.SetHighlighting("C#"); // Borrow highlighting from C# because of similarities
            backgroundThread.WorkerSupportsCancellation = true; // Signals the process to stop working
            if (!Directory.Exists(modelInputFolder.SelectedPath)) // Checks if the directory exists and if it doesn't..
                modelInputFolder.SelectedPath = Path.GetPathRoot(Application.StartupPath); // Then it's changed to default
            if (!Directory.Exists(modelOutputFolder.SelectedPath)) // The same as above..
                modelOutputFolder.SelectedPath = Path.GetPathRoot(Application.StartupPath);
        }

        /// <summary>
        /// One Process instance is reused for every compile, and DoWork rewrites its StartInfo each
        /// time before calling Start.
        /// </summary>
        private Process proc = new Process(); // Initializes process class for starting and running OUR console application for compiling

        /// <summary>
        /// Counts timRetry ticks; at 500 ms per tick, reaching 5 means InitCompile runs again about
        /// 2.5 seconds after the Retry choice.
        /// </summary>
        int retryBuffer; // int for retry
        #region FormProperties
        /// <summary>
        /// Shows a fixed information box and changes no state.
        /// </summary>
        private void funDravofenToolStripMenuItem_Click(object sender, EventArgs e) // About us label section
        {
            MessageBox.Show("I'm known as Evmenex, also Braridor/Pelbenex!\nI have a huge passion for game development.\nI have lots of experience in C++ and C#.\nI currently work on BrainBread 2 & Widerstand!\nNeed help? Contact me on modDB!", "About", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void instructionsToolStripMenuItem_Click(object sender, EventArgs e) // Description section
        {
            MessageBox.Show("This editor is for advanced users!\nTo get started, open your QC file or start writing from scratch!\nWhen you're done you can either use the built in compiler or another compiler if you prefer.\nRemember that you'll have to specify the $cd directory path or else you can't compile!", "Instructions", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e) // This is for finding QC files on your pc to open/edit.
        {
            openFileBrowser.ShowDialog(); // Opens the dialog for searching...
        }

        /// <summary>
        /// Only decides whether to show the dialog, going by the hidden RichTextBox's text; the
        /// write itself happens in saveFileDialog1_FileOk, which takes the editor's text.
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e) // And this for saving QC files to the specified directory.
        {
            string str = richTextBox1.Text; // The text that will be saved...
            if (string.IsNullOrEmpty(str)) // Not saved if empty...
            {
                MessageBox.Show("No need to save an empty file!", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return; // Don't save it... go back
            }
            saveFileBrowser.ShowDialog(); // Otherwise, save the file because there's something to save.
        }
        #endregion FormProperties

        #region QCTexting
        /// <summary>
        /// Searches the hidden RichTextBox from searchStart to searchEnd for a whole-word match and
        /// returns its start index, or -1 when there is none; the result is also stored in
        /// indexOfSearchText, and a match becomes the box's selection.
        /// </summary>
        public int FindMyWord(string txtToSearch, int searchStart, int searchEnd)
        {
            indexOfSearchText = richTextBox1.Find(txtToSearch, searchStart, searchEnd, RichTextBoxFinds.WholeWord); // Checks the text for any character that matches the {value}!
            return indexOfSearchText;
        }

        /// <summary>
        /// Same as FindMyWord but without whole-word matching, so a suffix counts: in "studio
        /// body.smd" a search for ".smd" returns 11.
        /// </summary>
        public int FindMyText(string txtToSearch, int searchStart, int searchEnd)
        {
            indexOfSearchText = richTextBox1.Find(txtToSearch, searchStart, searchEnd, RichTextBoxFinds.None); // Checks the text for any character that matches the {value}!
            return indexOfSearchText;
        }

        /// <summary>
        /// The log is shown only after InitCompile has reached the compile stage in this session;
        /// the Cancel path of button1_Click clears HasCompiled, after which this reports that no
        /// log exists. If the log is already visible, nothing happens.
        /// </summary>
        private void viewLogToolStripMenuItem_Click(object sender, EventArgs e) // If it's not closed..
        {
            if (HasCompiled && !textBox1.Visible) // And has compiled once already..
            {
                button1.Visible = true; // Let's show it to the user just in case...
                textBox1.Visible = true; // And the output for once...
            }
            else if (!HasCompiled) // If the user has been fooling me...
                MessageBox.Show("No compile log was found.", "Alert!", MessageBoxButtons.OK, MessageBoxIcon.Error); // Give a warning
        }

        /// <summary>
        /// Only tests whether the per-user registry subkey can be opened; whether the executable is
        /// actually present is not checked.
        /// </summary>
        private bool DoesSteamExistOnLocalMachine() // This is for if Steam.exe exists!!
        {
            RegistryKey steamKey = Registry.CurrentUser; // Check registry for steam
            steamKey = steamKey.OpenSubKey(@"Software\Valve\Steam"); // Key for steam used in checking
            if (steamKey != null) // If the key exists...
                return true; // Steam exists...

            return false; // Output false because it doesn't exist.
        }

        /// <summary>
        /// Reads the SteamExe value from the per-user key; InitCompile passes the result straight
        /// to Process.Start when the user picks Retry.
        /// </summary>
        private string GetSteamExecutable() // This is used for getting the current directory of Steam.exe ----
        {
            RegistryKey steamKey = Registry.CurrentUser; // Check registry for steam
            steamKey = steamKey.OpenSubKey(@"Software\Valve\Steam"); // Key for steam used in checking
            if (steamKey != null) // If the key exists...
                return steamKey.GetValue("SteamExe").ToString(); // Get {SteamExe.exe} from the Valve's Key in Software Branch

            return null; // Output null because it doesn't exist.
        }

        /// <summary>
        /// Holds the last index returned by FindMyWord or FindMyText; -1 means no match.
        /// </summary>
        int indexOfSearchText; // Lets you search through the text with this int property

        private void compileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InitCompile();
        }

        /// <summary>
        /// The chosen path is saved to settings only once InitCompile finds a gameinfo file in it.
        /// </summary>
        private void outputToolStripMenuItem_Click(object sender, EventArgs e)
        {
            modelOutputFolder.ShowDialog(); // Opens the folder dialog...
        }

        /// <summary>
        /// The chosen path is saved to settings only once InitCompile finds the compiler executable
        /// in it.
        /// </summary>
        private void inputToolStripMenuItem_Click(object sender, EventArgs e)
        {
            modelInputFolder.ShowDialog();
        }

        private void versionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Your current version is:\n1.3.0 Beta", "Current Version", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// While a compile runs, the caption is "Cancel" (set in InitCompile), and DoWork changes
        /// it to "Clear Log" once output arrives. Only the Cancel case wipes the log, resets
        /// HasCompiled and hides the progress bar. Both cases hide the log box, and InitCompile
        /// needs that, since it returns at once while the log is visible.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            var str = button1.Text; // Get the text of the buttom!
            if (str == "Cancel") // Is it cancel??
            {
                textBox1.Text = null; // Otherwise, if it's cancel,
                HasCompiled = false; // Let the compiler know it has stopped compiling
                progressBar1.Visible = false;
            }
            backgroundThread.CancelAsync(); // Cancel any thread work..
            button1.Visible = false; // Make the button invisible!
            textBox1.Visible = false; // Make this invisible too!
        }

        /// <summary>
        /// Reads the file twice: whole as ASCII for display, and line by line to look for "$cd".
        /// The test is a plain substring match, so a file whose only such line is "$cdmaterials
        /// models/" counts as found and is shown unchanged. Otherwise the notice resource and two
        /// line breaks are put in front of the text.
        /// </summary>
        private void openFileDialog1_FileOk(object sender, CancelEventArgs e)
        {
            var qcdir = openFileBrowser.FileName; // Keeps the directory of the QC file...
            var qcdata = File.ReadAllText(qcdir, Encoding.ASCII); // Reads the whole file
            var md = "$cd"; // Path for QC files
            var nd = Resources.NoticeCD; // Used for a custom message..
            using (var searchThroughQC = new StreamReader(qcdir)) // Now we're searching for paths...
            {
                string qc;
                var found = false;
                while ((qc = searchThroughQC.ReadLine()) != null) // Read throughout the text..
                {
                    if (qc.Contains(md)) // If there's the $cd path then see if it's valid...
                    {
                        textEditorControl1.Text = qcdata; // The text will get set.
                        textEditorControl1.Refresh(); // Window gets refreshed to show the result!
                        found = true;
                        break; // Stop checking!
                    }
                }
                if (!found)
                {
                    textEditorControl1.Text = nd + "\n\n" + qcdata; // Instead if it doesn't, add a custom message!
                    textEditorControl1.Refresh();
                }
            }
        }

        #endregion QCTexting

        #region Compiling
        /// <summary>
        /// Each failed check shows a message and returns before anything is written. The order
        /// matters: service, tool folder, game folder, option conflicts, empty text, required
        /// keywords, then the non-blocking collision warnings.
        /// </summary>
        private void InitCompile() // This is where we compile the QC file... but first we need to check a lot of things
        {
            if (textBox1.Visible) // If the output has already been compiled..
                return; // Don't compile again
            if (backgroundThread.IsBusy)
            {
                MessageBox.Show("The compiler is currently busy, please wait a moment...", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Keeps the search box in step with the editor; every keyword search below and the
            // QCTemp.qc write read richTextBox1, not the editor.
            richTextBox1.Text = textEditorControl1.Text; // Now we're going to have to check the paths.
            var qcdata = richTextBox1.Text; // Gets the QC data from the document

            #region QCPATHCHECKS
                var seq = "$sequence"; // A sequence must be specified
                var matdir = "$cdmaterials"; // Material directory must be specified
                var modeldir = "$modelname"; // Model directory for output of the model to be referenced by
                var modelref = "$model"; // Model reference, usually found in AnimHuman_PlayerAnimEvents.qc in #include
                var smdfile = ".smd"; // SMD file to be referenced and used as the model
                var smddir = "$cd"; 
                var vfxref = "ACT_VM_"; // Used to show the warning window for referencing viewmodels in a custom model!
                var toolPath = modelInputFolder.SelectedPath;
                var gamePath = modelOutputFolder.SelectedPath;

                // start is never assigned, so it stays 0 and each search covers the whole text.
                var checkseq = FindMyWord(seq, start, richTextBox1.Text.Length);
                var checkmatdir = FindMyWord(matdir, start, richTextBox1.Text.Length);
                var checkmodeldir = FindMyWord(modeldir, start, richTextBox1.Text.Length);
                var checkmodelref = FindMyWord(modelref, start, richTextBox1.Text.Length);
                var checksmdfile = FindMyText(smdfile, start, richTextBox1.Text.Length);
                var checksmddir = FindMyWord(smddir, start, richTextBox1.Text.Length);
                // Any occurrence of this text anywhere in the QC turns off both collision warnings
                // further down.
                var checkvfxfind = FindMyText(vfxref, start, richTextBox1.Text.Length);

                // Checks the status of steam!
                var checksteam = new ServiceController("Steam Client Service"); // Find the Steam.exe service
                #endregion QCPATHCHECKS
            // If a retry is already pending, the call returns silently. Otherwise Retry launches
            // the client executable and arms timRetry, which calls InitCompile again later; if the
            // service is still not running then, this prompt appears again.
            if (checksteam.Status != ServiceControllerStatus.Running) // Check if Steam is running!
            {
                if (timRetry.Enabled)
                    return;

                DialogResult steamnotfound = MessageBox.Show("Steam Service is not running!\n", "Fatal Error!", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                if (steamnotfound == DialogResult.Retry)
                {
                    Process.Start(GetSteamExecutable()); // Start steam if it's not running
                    timRetry.Enabled = true;
                }
                return; // Boot them out...
            }
            if (toolPath == "") // Model folder has not been specified..
            {
                MessageBox.Show("Studiomodel Path is not specified, you will not be able to compile!", "Fatal Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            var studiomdlref = "*studiomdl.exe";
            // Looks only in the top level of the tool folder, and the leading wildcard accepts any
            // file name ending in studiomdl.exe.
            var checkstudiomdl = Directory.GetFiles(toolPath, studiomdlref, SearchOption.TopDirectoryOnly).FirstOrDefault();
            if (checkstudiomdl == null) // Check if studiomdl.exe exists or not for compiling
            {
                MessageBox.Show("Studiomdl.exe not found! Change Studiomodel Path!", "Fatal Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Otherwise we can proceed... SAVE the path!
            Settings.Default.LastSelectedToolFolder = modelInputFolder.SelectedPath;
            // The tool folder is saved before the game folder is checked, so a good tool path is
            // kept even when the game check then fails.
            Settings.Default.Save(); // Save it to the settings... 

            if (gamePath == "") // Check if there's a directory for output program ( models )
            {
                MessageBox.Show("No Gameinfo Path has been selected!", "Fatal Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            var gameinforef = "*gameinfo.txt";
            var checkgameinfodir = Directory.GetFiles(gamePath, gameinforef, SearchOption.TopDirectoryOnly).FirstOrDefault();
            if (checkgameinfodir == null)
            {
                MessageBox.Show("Gameinfo.txt not found! Change Gameinfo Path!", "Fatal Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Settings.Default.LastSelectedGameFolder = modelOutputFolder.SelectedPath;
            Settings.Default.Save();

            // The custom text is captured before it may be cleared below; clearing it when Custom
            // is unchecked leaves DoWork with empty custom parameters.
            var userinput = textBox2.Text;

            if (!customToolStripMenuItem.Checked) // If custom settings not checked, clear it
                textBox2.Text = null;

            if (customToolStripMenuItem.Checked) // If it is checked..
            {
                // A flag typed into the custom box may not also be turned on through its menu
                // item. Contains is a substring test, so any custom text holding "-definebones",
                // such as "-definebonesx", also triggers this.
                if (userinput.Contains("-definebones")) // And contains -definebones...
                {
                    if (defineBonesToolStripMenuItem.Checked) // And is checked...
                    {
                        MessageBox.Show("You can't run -definebones multiple times! Remove it from the command line.", "Compiler Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                if (userinput.Contains("-fullcollide")) // And userinput contains -fullcollide...
                {
                    if (fullCollideToolStripMenuItem.Checked) // And if fullcollide is checked too...
                    {
                        MessageBox.Show("You can't run -fullcollide multiple times! Remove it from the command line.", "Compiler Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }

            var matchcollide = FindMyWord("$collisionmodel", start, richTextBox1.Text.Length);
            var matchcollisionjoints = FindMyWord("$collisionjoints", start, richTextBox1.Text.Length);
            var matchincludemodel = FindMyWord("$includemodel", start, richTextBox1.Text.Length);

            // Reached only after the service and folder checks, so a blank document still needs
            // valid folders before this message appears.
            if (qcdata == "") // If the data is empty...
            {
                MessageBox.Show("You can't compile a blank file!", "Fatal Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                richTextBox1.Text = Resources.NoticeCD; // Load notice
                return;
            }

            // Resets the text colour after an earlier red failure. The checks below stop at the
            // first missing keyword, so text lacking both $sequence and $cdmaterials reports only
            // $sequence.
            if (checkseq >= 0 && checkmatdir >= 0 && checkmodeldir >= 0 && checkmodelref >= 0 && checksmdfile >= 0 && checksmddir >= 0)
                richTextBox1.ForeColor = Color.Black; // If checks are successful...

            if (checkseq < 0) // Check for sequence val...
            {
                richTextBox1.ForeColor = Color.Red;
                MessageBox.Show("You need at least one $sequence!", "Fatal Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (checkmatdir < 0) // Check for material directory val..
            {
                richTextBox1.ForeColor = Color.Red;
                MessageBox.Show("You need to specify the material directory $cdmaterials!", "Fatal Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (checkmodeldir < 0) // Check for modeloutput val...
            {
                richTextBox1.ForeColor = Color.Red;
                MessageBox.Show("You need to specify the model directory output $modelname!", "Fatal Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (checkmodelref < 0) // Check for model reference val...
            {
                richTextBox1.ForeColor = Color.Red;
                MessageBox.Show("You need to specify the reference model $model!", "Fatal Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (checksmdfile < 0) // Check for smdfile val...
            {
                richTextBox1.ForeColor = Color.Red;
                MessageBox.Show("No .smd file located, please specify a reference .smd!", "Fatal Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (checksmddir < 0) // Check for smd directory val...
            {
                richTextBox1.ForeColor = Color.Red;
                MessageBox.Show("The smd directory is not specified! Add $cd for path to directory!", "Fatal Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The two warnings only inform; in both cases compiling continues.
            if (matchcollide < 0 && matchcollisionjoints < 0 && matchincludemodel < 0 && checkvfxfind < 0) // Check for collision val...
            {
                MessageBox.Show("No collision has been specified, model will be non-solid in-game.", "Compiler Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (matchcollide < 0 && matchcollisionjoints < 0 && matchincludemodel >= 0 && checkvfxfind < 0)
            {
                MessageBox.Show("No collision has been specified but includemodel exists, make sure the included model has a physic model (.phy)", "Compiler Warning!", MessageBoxButtons.OK, MessageBoxIcon.Error); // let it compile, it might have a model physics file.. 
            }
            // Now we need to set it up where the tools are allowed to read the files specified without errors!!!
            var plainqc = toolPath + Path.DirectorySeparatorChar + "QCTemp.qc";
            // Encoding.ASCII turns each non-ASCII character into '?', and any existing QCTemp.qc
            // is overwritten. DoWork and RunWorkerCompleted rebuild this same path from the tool
            // folder dialog.
            File.WriteAllText(plainqc, richTextBox1.Text, Encoding.ASCII); // Checks are done, now we can say the QC is ready for compiling!
            // The compile runs with the progress bar, the Cancel caption and a placeholder log
            // visible; the placeholder is set before RunWorkerAsync, so textBox1_TextChanged does
            // not yet hide the progress bar.
            progressBar1.Visible = true;
            HasCompiled = true; // We have compiled and now we're ready for viewing
            button1.Text = "Cancel"; // Lets the user cancel
            button1.Visible = true;
            textBox1.Visible = true; // At the end, show output files!
            textBox1.Text = "Compile Log: Fetching Data...";
            backgroundThread.RunWorkerAsync();
        }
        /// <summary>
        /// Set when a compile is launched and cleared only by Cancel;
        /// viewLogToolStripMenuItem_Click reads it.
        /// </summary>
        bool HasCompiled; // To contain if the program has compiled

        /// <summary>
        /// Runs on a worker thread. It reads the dialogs, menu checks and custom box directly, and
        /// touches the UI only through ControlExtensions.Invoke.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            var toolFolder = modelInputFolder.SelectedPath; // Sets the destination for Studiomdl...
            var gameFolder = modelOutputFolder.SelectedPath; // Sets the destination to which gameinfo...
            // Used for arguments
            var createdIn = @"""" + gameFolder + @"""";
            var includesForGame = @"""" + toolFolder + @"""";
            var createSkeleton = "-definebones"; // Creates .vvd/.vtx files which is used for hitbox bones = -definebones
            var createCollision = "-fullcollide"; // Creates a pre-collision .vtx file = -fullcollide
            var customParams = textBox2.Text;
            // UseShellExecute must be false for standard output to be redirected.
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardOutput = true; // Redirect the output so it can be read
            proc.StartInfo.WorkingDirectory = toolFolder;
            proc.StartInfo.FileName = (toolFolder + Path.DirectorySeparatorChar + "studiomdl.exe");
            // The eight branches cover every combination of the three checks. -fullcollide comes
            // before -definebones, then the custom text, then -game and the folders. Example: tool
            // C:\sdk\bin, game C:\mod, Define Bones alone gives C:\sdk\bin\studiomdl.exe
            // -definebones -game "C:\mod" "C:\sdk\bin"\QCTemp.qc.
            if (defineBonesToolStripMenuItem.Checked && !fullCollideToolStripMenuItem.Checked && !customToolStripMenuItem.Checked)
                proc.StartInfo.Arguments = toolFolder + Path.DirectorySeparatorChar + "studiomdl.exe " + createSkeleton + " -game " + createdIn + " " + includesForGame + Path.DirectorySeparatorChar + @"QCTemp.qc";
            else if (!defineBonesToolStripMenuItem.Checked && fullCollideToolStripMenuItem.Checked && !customToolStripMenuItem.Checked)
                proc.StartInfo.Arguments = toolFolder + Path.DirectorySeparatorChar + "studiomdl.exe " + createCollision + " -game " + createdIn + " " + includesForGame + Path.DirectorySeparatorChar + @"QCTemp.qc";
            else if (!defineBonesToolStripMenuItem.Checked && !fullCollideToolStripMenuItem.Checked && customToolStripMenuItem.Checked)
                proc.StartInfo.Arguments = toolFolder + Path.DirectorySeparatorChar + "studiomdl.exe " + customParams + " -game " + createdIn + " " + includesForGame + Path.DirectorySeparatorChar + @"QCTemp.qc";
            else if (defineBonesToolStripMenuItem.Checked && !fullCollideToolStripMenuItem.Checked && customToolStripMenuItem.Checked)
                proc.StartInfo.Arguments = toolFolder + Path.DirectorySeparatorChar + "studiomdl.exe " + createSkeleton + " " + customParams + " -game " + createdIn + " " + includesForGame + Path.DirectorySeparatorChar + @"QCTemp.qc";
            else if (defineBonesToolStripMenuItem.Checked && fullCollideToolStripMenuItem.Checked && !customToolStripMenuItem.Checked)
                proc.StartInfo.Arguments = toolFolder + Path.DirectorySeparatorChar + "studiomdl.exe " + createCollision + "  " + createSkeleton + " -game " + createdIn + " " + includesForGame + Path.DirectorySeparatorChar + @"QCTemp.qc";
            else if (!defineBonesToolStripMenuItem.Checked && fullCollideToolStripMenuItem.Checked && customToolStripMenuItem.Checked)
                proc.StartInfo.Arguments = toolFolder + Path.DirectorySeparatorChar + "studiomdl.exe " + createCollision + " " + customParams + " -game " + createdIn + " " + includesForGame + Path.DirectorySeparatorChar + @"QCTemp.qc";
            else if (defineBonesToolStripMenuItem.Checked && fullCollideToolStripMenuItem.Checked && customToolStripMenuItem.Checked)
                proc.StartInfo.Arguments = toolFolder + Path.DirectorySeparatorChar + "studiomdl.exe " + createCollision + "  " + createSkeleton + " " + customParams + " -game " + createdIn + " " + includesForGame + Path.DirectorySeparatorChar + @"QCTemp.qc";
            else if (!defineBonesToolStripMenuItem.Checked && !fullCollideToolStripMenuItem.Checked && !customToolStripMenuItem.Checked)
                proc.StartInfo.Arguments = toolFolder + Path.DirectorySeparatorChar + "studiomdl.exe " + "-game " + createdIn + " " + includesForGame + Path.DirectorySeparatorChar + @"QCTemp.qc";
            proc.Start();

            // The output is read to the end before WaitForExit, so the child is never blocked on a
            // full output pipe while this thread waits for it to exit.
            StreamReader str = proc.StandardOutput; // Reads the log
            try
            {
                // Adds results to textbox
                var data = str.ReadToEnd(); // Reads stream
                proc.WaitForExit(); // Once this is done, the console will quit...
                // Setting the log text on the UI thread raises textBox1_TextChanged while the
                // worker is still busy, and that hides the progress bar.
                ControlExtensions.Invoke(textBox1, () => { textBox1.Text = data; }); // SetText method from standpoint..
                // Once the caption changes, the button only hides the log and leaves HasCompiled
                // set, so View Log can show the output again.
                ControlExtensions.Invoke(button1, () => { button1.Text = "Clear Log"; }); // Finished processsing 
            }
            finally
            {
                if (str != null) str.Dispose();
            }
        }

        /// <summary>
        /// Start offset for every keyword search in InitCompile; nothing assigns it, so it stays 0.
        /// </summary>
        int start;

        /// <summary>
        /// Runs on the UI thread after DoWork ends, whether it finished or threw. File.Delete
        /// raises no error when the file is already gone.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var toolFolder = modelInputFolder.SelectedPath;
            var ScriptHold = toolFolder + Path.DirectorySeparatorChar + "QCTemp.qc";
            File.Delete(ScriptHold); // After compiling is finished, the QCTemp is deleted just because it's not needed anymore
        }

        /// <summary>
        /// The worker is busy only when DoWork posts the compiler output, so the bar hides when
        /// real output arrives and not at the placeholder text.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e) // If the text changes
        {
            if (backgroundThread.IsBusy) // And it's also busy...
            {
                progressBar1.Visible = false;
            }
        }

        /// <summary>
        /// WriteLine adds a trailing line break, and an existing file is replaced; the text is
        /// written in StreamWriter's default UTF-8.
        /// </summary>
        private void saveFileDialog1_FileOk(object sender, CancelEventArgs e) // Saves the file
        {
            using (StreamWriter outputFile = new StreamWriter(saveFileBrowser.FileName)) // We will write text to the new file
                outputFile.WriteLine(textEditorControl1.Text); // Writes the editor text
        }

        /// <summary>
        /// CheckOnClick has already toggled Checked before Click fires, so Checked is the new
        /// state. Unchecking empties the box, so DoWork sends no custom parameters.
        /// </summary>
        private void customToolStripMenuItem_Click(object sender, EventArgs e) // For setting custom params
        {
            if (customToolStripMenuItem.Checked)
            {
                textBox2.Visible = true; // Show it!
                label1.Visible = true;
            }
            else // If not
            {
                textBox2.Text = null; // Keep it empty!
                textBox2.Visible = false; // Hide the textbox again!
                label1.Visible = false;
            }
        }

        private void textBox1_DoubleClick(object sender, EventArgs e)
        {
            textBox1.SelectAll(); // Select all text with this method
        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A) // If CTRL+A is pressed...
                textBox1.SelectAll(); // Select all text
        }

        /// <summary>
        /// At a 50 ms interval and 0.05 per tick, the form fades in from the designer's opacity of
        /// 0 in about one second, then snaps to fully opaque.
        /// </summary>
        private void timFader_Tick(object sender, EventArgs e) // Fades IN
        {
            Opacity += .05; // 5% every fade..
            if (Opacity >= .95) // If it reaches 95% then..
            {
                Opacity = 1d; // Fully visible
                timFader.Enabled = false; // Timer is therefore escaping the tick so it stops
            }
        }
        #endregion Compiling

        #region QC UX/UI
        /// <summary>
        /// The designer sets Opacity to 0, so the form stays invisible until timFader runs.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            timFader.Enabled = true; // Enables the fader if you're loading a program
        }

        /// <summary>
        /// The loop runs on the UI thread without pausing and steps opacity down by 0.05 until it
        /// reaches 0 or below.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e) // If the form is closed!
        {
            while (Opacity > 0) // Fade the program out
                Opacity -= .05;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e); // Closes the form...
        }

        /// <summary>
        /// Armed only by the Retry choice in InitCompile; the counter is reset and the timer
        /// stopped before InitCompile runs, so that call can arm it again.
        /// </summary>
        private void timRetry_Tick(object sender, EventArgs e)
        {
            retryBuffer++;
            if (retryBuffer >= 5)
            {
                retryBuffer = 0;
                timRetry.Enabled = false;
                InitCompile();
            }
        }

        /// <summary>
        /// components owns the two timers created with it in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        // Initializes the form's controls
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuContex = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.compileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.compileSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inputToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outputToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.commandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defineBonesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fullCollideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.customToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.funDravofenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.instructionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.versionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileBrowser = new System.Windows.Forms.SaveFileDialog();
            this.openFileBrowser = new System.Windows.Forms.OpenFileDialog();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.modelInputFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.modelOutputFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.button1 = new System.Windows.Forms.Button();
            this.backgroundThread = new System.ComponentModel.BackgroundWorker();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textEditorControl1 = new ICSharpCode.TextEditor.TextEditorControl();
            this.timFader = new System.Windows.Forms.Timer(this.components);
            this.timRetry = new System.Windows.Forms.Timer(this.components);
            this.menuContex.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuContex
            // 
            this.menuContex.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.compileSetupToolStripMenuItem,
            this.commandToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.menuContex.Location = new System.Drawing.Point(0, 0);
            this.menuContex.Name = "menuContex";
            this.menuContex.Size = new System.Drawing.Size(784, 24);
            this.menuContex.TabIndex = 0;
            this.menuContex.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.compileToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.openToolStripMenuItem.Image = global::QC_Editor.Properties.Resources.Open_Icon;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Image = global::QC_Editor.Properties.Resources.Save;
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.saveAsToolStripMenuItem.Text = "Save";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // compileToolStripMenuItem
            // 
            this.compileToolStripMenuItem.Image = global::QC_Editor.Properties.Resources.Compile;
            this.compileToolStripMenuItem.Name = "compileToolStripMenuItem";
            this.compileToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.compileToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.compileToolStripMenuItem.Text = "Compile";
            this.compileToolStripMenuItem.Click += new System.EventHandler(this.compileToolStripMenuItem_Click);
            // 
            // compileSetupToolStripMenuItem
            // 
            this.compileSetupToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.inputToolStripMenuItem,
            this.outputToolStripMenuItem,
            this.viewLogToolStripMenuItem});
            this.compileSetupToolStripMenuItem.Name = "compileSetupToolStripMenuItem";
            this.compileSetupToolStripMenuItem.Size = new System.Drawing.Size(97, 20);
            this.compileSetupToolStripMenuItem.Text = "Compile Setup";
            // 
            // inputToolStripMenuItem
            // 
            this.inputToolStripMenuItem.Image = global::QC_Editor.Properties.Resources.InPUT;
            this.inputToolStripMenuItem.Name = "inputToolStripMenuItem";
            this.inputToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
            this.inputToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.inputToolStripMenuItem.Text = "Input";
            this.inputToolStripMenuItem.Click += new System.EventHandler(this.inputToolStripMenuItem_Click);
            // 
            // outputToolStripMenuItem
            // 
            this.outputToolStripMenuItem.Image = global::QC_Editor.Properties.Resources.Folder;
            this.outputToolStripMenuItem.Name = "outputToolStripMenuItem";
            this.outputToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
            this.outputToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.outputToolStripMenuItem.Text = "Output";
            this.outputToolStripMenuItem.Click += new System.EventHandler(this.outputToolStripMenuItem_Click);
            // 
            // viewLogToolStripMenuItem
            // 
            this.viewLogToolStripMenuItem.Image = global::QC_Editor.Properties.Resources.Log;
            this.viewLogToolStripMenuItem.Name = "viewLogToolStripMenuItem";
            this.viewLogToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            this.viewLogToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.viewLogToolStripMenuItem.Text = "View Log";
            this.viewLogToolStripMenuItem.Click += new System.EventHandler(this.viewLogToolStripMenuItem_Click);
            // 
            // commandToolStripMenuItem
            // 
            this.commandToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defineBonesToolStripMenuItem,
            this.fullCollideToolStripMenuItem,
            this.customToolStripMenuItem});
            this.commandToolStripMenuItem.Name = "commandToolStripMenuItem";
            this.commandToolStripMenuItem.Size = new System.Drawing.Size(101, 20);
            this.commandToolStripMenuItem.Text = "Command Line";
            // 
            // defineBonesToolStripMenuItem
            // 
            this.defineBonesToolStripMenuItem.CheckOnClick = true;
            this.defineBonesToolStripMenuItem.Image = global::QC_Editor.Properties.Resources.cmd;
            this.defineBonesToolStripMenuItem.Name = "defineBonesToolStripMenuItem";
            this.defineBonesToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.defineBonesToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.defineBonesToolStripMenuItem.Text = "Define Bones";
            this.defineBonesToolStripMenuItem.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            // 
            // fullCollideToolStripMenuItem
            // 
            this.fullCollideToolStripMenuItem.CheckOnClick = true;
            this.fullCollideToolStripMenuItem.Image = global::QC_Editor.Properties.Resources.cmd;
            this.fullCollideToolStripMenuItem.Name = "fullCollideToolStripMenuItem";
            this.fullCollideToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.fullCollideToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.fullCollideToolStripMenuItem.Text = "FullCollide";
            // 
            // customToolStripMenuItem
            // 
            this.customToolStripMenuItem.CheckOnClick = true;
            this.customToolStripMenuItem.Image = global::QC_Editor.Properties.Resources.cmd;
            this.customToolStripMenuItem.Name = "customToolStripMenuItem";
            this.customToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G)));
            this.customToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.customToolStripMenuItem.Text = "Custom";
            this.customToolStripMenuItem.Click += new System.EventHandler(this.customToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.funDravofenToolStripMenuItem,
            this.instructionsToolStripMenuItem,
            this.versionToolStripMenuItem});
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
            this.aboutToolStripMenuItem.Text = "About";
            // 
            // funDravofenToolStripMenuItem
            // 
            this.funDravofenToolStripMenuItem.Image = global::QC_Editor.Properties.Resources.info;
            this.funDravofenToolStripMenuItem.Name = "funDravofenToolStripMenuItem";
            this.funDravofenToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.funDravofenToolStripMenuItem.Text = "Evmenex";
            this.funDravofenToolStripMenuItem.Click += new System.EventHandler(this.funDravofenToolStripMenuItem_Click);
            // 
            // instructionsToolStripMenuItem
            // 
            this.instructionsToolStripMenuItem.Image = global::QC_Editor.Properties.Resources.info;
            this.instructionsToolStripMenuItem.Name = "instructionsToolStripMenuItem";
            this.instructionsToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.instructionsToolStripMenuItem.Text = "Instructions";
            this.instructionsToolStripMenuItem.Click += new System.EventHandler(this.instructionsToolStripMenuItem_Click);
            // 
            // versionToolStripMenuItem
            // 
            this.versionToolStripMenuItem.Image = global::QC_Editor.Properties.Resources.info;
            this.versionToolStripMenuItem.Name = "versionToolStripMenuItem";
            this.versionToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.versionToolStripMenuItem.Text = "Version";
            this.versionToolStripMenuItem.Click += new System.EventHandler(this.versionToolStripMenuItem_Click);
            // 
            // saveFileBrowser
            // 
            this.saveFileBrowser.DefaultExt = "qc";
            this.saveFileBrowser.FileName = "MyQC";
            this.saveFileBrowser.Filter = "QC File (*.qc)|*.qc|All files (*.*)|*.*";
            this.saveFileBrowser.Title = "Save your QC file";
            this.saveFileBrowser.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
            // 
            // openFileBrowser
            // 
            this.openFileBrowser.DefaultExt = "qc";
            this.openFileBrowser.FileName = "QC File";
            this.openFileBrowser.Filter = "QC File (*.qc)|*.qc|All files (*.*)|*.*";
            this.openFileBrowser.Title = "Open a QC file";
            this.openFileBrowser.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
            // 
            // richTextBox1
            // 
            this.richTextBox1.DetectUrls = false;
            this.richTextBox1.Location = new System.Drawing.Point(0, 24);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedBoth;
            this.richTextBox1.ShortcutsEnabled = false;
            this.richTextBox1.Size = new System.Drawing.Size(784, 538);
            this.richTextBox1.TabIndex = 1;
            this.richTextBox1.TabStop = false;
            this.richTextBox1.Text = "";
            this.richTextBox1.Visible = false;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(0, 24);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(784, 538);
            this.textBox1.TabIndex = 2;
            this.textBox1.TabStop = false;
            this.textBox1.Text = "Compile Log: Fetching Data...";
            this.textBox1.Visible = false;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.textBox1.DoubleClick += new System.EventHandler(this.textBox1_DoubleClick);
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(300, 500);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(200, 20);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 3;
            this.progressBar1.Visible = false;
            // 
            // modelInputFolder
            // 
            this.modelInputFolder.Description = "Studiomdl.exe path";
            this.modelInputFolder.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // modelOutputFolder
            // 
            this.modelOutputFolder.Description = "Model files output folder!";
            this.modelOutputFolder.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(690, 540);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 4;
            this.button1.Text = "Clear Log";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // backgroundThread
            // 
            this.backgroundThread.WorkerSupportsCancellation = true;
            this.backgroundThread.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundThread.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(585, 2);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(180, 20);
            this.textBox2.TabIndex = 5;
            this.textBox2.TabStop = false;
            this.textBox2.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(400, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(183, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Custom Command Line Parameters ->";
            this.label1.Visible = false;
            // 
            // textEditorControl1
            // 
            this.textEditorControl1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.textEditorControl1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textEditorControl1.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.textEditorControl1.IsIconBarVisible = true;
            this.textEditorControl1.IsReadOnly = false;
            this.textEditorControl1.LineViewerStyle = ICSharpCode.TextEditor.Document.LineViewerStyle.FullRow;
            this.textEditorControl1.Location = new System.Drawing.Point(0, 24);
            this.textEditorControl1.Name = "textEditorControl1";
            this.textEditorControl1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textEditorControl1.ShowVRuler = false;
            this.textEditorControl1.Size = new System.Drawing.Size(784, 539);
            this.textEditorControl1.TabIndex = 7;
            this.textEditorControl1.TabStop = false;
            this.textEditorControl1.VRulerRow = 0;
            // 
            // timFader
            // 
            this.timFader.Interval = 50;
            this.timFader.Tick += new System.EventHandler(this.timFader_Tick);
            // 
            // timRetry
            // 
            this.timRetry.Interval = 500;
            this.timRetry.Tick += new System.EventHandler(this.timRetry_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.menuContex);
            this.Controls.Add(this.textEditorControl1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuContex;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Opacity = 0D;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Evmenex\'s QC Editor Advanced Edition";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.menuContex.ResumeLayout(false);
            this.menuContex.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        
        }
        #endregion QC UX/UI

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip menuContex;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem funDravofenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem instructionsToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileBrowser;
        private System.Windows.Forms.OpenFileDialog openFileBrowser;
        /// <summary>
        /// Hidden, read-only copy of the editor text used only for keyword searches and the
        /// QCTemp.qc write.
        /// </summary>
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.ToolStripMenuItem compileToolStripMenuItem;
        /// <summary>
        /// Compile log; while it is visible, InitCompile refuses to start.
        /// </summary>
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ToolStripMenuItem compileSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem inputToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem outputToolStripMenuItem;
        private System.Windows.Forms.FolderBrowserDialog modelInputFolder;
        private System.Windows.Forms.FolderBrowserDialog modelOutputFolder;
        private System.Windows.Forms.ToolStripMenuItem versionToolStripMenuItem;
        /// <summary>
        /// Shows "Cancel" during a compile and "Clear Log" afterwards; button1_Click branches on
        /// this caption.
        /// </summary>
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ToolStripMenuItem viewLogToolStripMenuItem;
        /// <summary>
        /// Runs DoWork and then RunWorkerCompleted; InitCompile refuses a new compile while it is
        /// busy.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundThread;
        private System.Windows.Forms.ToolStripMenuItem commandToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem defineBonesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fullCollideToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem customToolStripMenuItem;
        /// <summary>
        /// Custom compiler parameters, shown only while the Custom menu item is checked.
        /// </summary>
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label1;
        private TextEditorControl textEditorControl1;
        private Timer timFader;
        private Timer timRetry;
    }
    /// <summary>
    /// Runs an action on a control's UI thread. The call site names the class explicitly because,
    /// with instance syntax, Control's own Invoke(Delegate) overload would be chosen over this
    /// extension.
    /// </summary>
    public static class ControlExtensions
    {
        public static void Invoke(this Control control, Action action)
        {
            // Control.Invoke blocks until the UI thread has run the action, so DoWork continues
            // only after the log has been updated.
            if (control.InvokeRequired)
            {
                // This binds to the Control instance method, not back to this extension, so it
                // does not recurse.
                control.Invoke(action);
            }
            else action();
        }
    }
}
