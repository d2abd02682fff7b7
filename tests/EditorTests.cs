/*
 * Exercises the editor's actions other than compiling, each on a fresh MainForm through Driver:
 * startup state, opening and saving QC files, the folder and option menu items, the log and
 * information boxes, and closing. Dialogs are never browsed. Driver either closes them from its
 * timer and records their captions, or sets FileName and raises FileOk directly.
 */
using System.IO;
using System.Windows.Forms;
using ICSharpCode.TextEditor;
using QC_Editor.Properties;
using Xunit;

namespace QC_Editor.Tests
{
    public class EditorTests
    {
        /// <summary>
        /// The folder is left behind after the test.
        /// </summary>
        static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void Start_FadesInWithTheNoticeAndKeepsOnlyFoldersThatStillExist()
        {
            var tools = NewFolder();
            Settings.Default.LastSelectedToolFolder = tools;
            // The saved game folder names a subfolder that was never created.
            Settings.Default.LastSelectedGameFolder = Path.Combine(tools, "gone");
            Driver.Run(d =>
            {
                Assert.Equal("Evmenex's QC Editor Advanced Edition", d.Form.Text);
                Assert.Equal(Resources.NoticeCD, d.Get<TextEditorControl>("textEditorControl1").Text);
                Assert.Equal(tools, d.Get<FolderBrowserDialog>("modelInputFolder").SelectedPath);
                var root = d.Get<FolderBrowserDialog>("modelOutputFolder").SelectedPath;
                // The missing game folder is replaced by a drive root that exists. A root path is
                // its own root, so "C:\" or "/" passes.
                Assert.True(Directory.Exists(root) && Path.GetPathRoot(root) == root);
                // The form starts below full opacity and fades in only while messages are pumped.
                Assert.True(d.PumpUntil(() => d.Form.Opacity == 1));
            });
        }

        [Fact]
        public void Open_PutsTheNoticeAboveAQcWithoutCd()
        {
            var folder = NewFolder();
            var withCd = Path.Combine(folder, "with.qc");
            var withoutCd = Path.Combine(folder, "without.qc");
            File.WriteAllText(withCd, "$cd \"models\"\n$modelname \"a.mdl\"");
            File.WriteAllText(withoutCd, "$modelname \"b.mdl\"");
            Driver.Run(d =>
            {
                var editor = d.Get<TextEditorControl>("textEditorControl1");
                // A file that already has $cd loads as written. One without $cd gets the NoticeCD
                // text and a blank line above it.
                d.FileOk("openFileBrowser", withCd);
                Assert.Equal("$cd \"models\"\n$modelname \"a.mdl\"", editor.Text);
                d.FileOk("openFileBrowser", withoutCd);
                Assert.Equal(Resources.NoticeCD + "\n\n$modelname \"b.mdl\"", editor.Text);
            });
        }

        [Fact]
        public void Save_OpensTheDialogAndWritesTheEditorText()
        {
            var file = Path.Combine(NewFolder(), "MyQC.qc");
            Driver.Run(d =>
            {
                d.Get<TextEditorControl>("textEditorControl1").Text = "$modelname \"c.mdl\"";
                d.Click("saveAsToolStripMenuItem");
                // Save As shows the save dialog, which Driver closes with OK. The file is written
                // only when FileOk is raised.
                Assert.Equal(new[] { "Save your QC file" }, d.Boxes);
                d.FileOk("saveFileBrowser", file);
            });
            // The saved file ends with a line ending that the editor text lacks.
            Assert.Equal("$modelname \"c.mdl\"" + System.Environment.NewLine, File.ReadAllText(file));
        }

        [Fact]
        public void InputAndOutput_OpenTheFolderDialogs()
        {
            Driver.Run(d =>
            {
                d.Click("inputToolStripMenuItem");
                d.Click("outputToolStripMenuItem");
                // Each item opens one folder dialog, which Driver closes and records.
                Assert.Equal(2, d.Boxes.Count);
            });
        }

        [Fact]
        public void Custom_ShowsTheParameterBoxAndClearsItWhenUnticked()
        {
            Driver.Run(d =>
            {
                var parameters = d.Get<TextBox>("textBox2");
                d.Click("customToolStripMenuItem");
                Assert.True(parameters.Visible && d.Get<Label>("label1").Visible);
                parameters.Text = "-nop4";
                d.Click("customToolStripMenuItem");
                Assert.False(parameters.Visible || d.Get<Label>("label1").Visible);
                // Unticking Custom both hides the box and empties what was typed.
                Assert.Equal("", parameters.Text);
            });
        }

        [Fact]
        public void ViewLog_BeforeAnyCompile_SaysNoLogWasFound()
        {
            Driver.Run(d =>
            {
                d.Click("viewLogToolStripMenuItem");
                Assert.Equal(new[] { "Alert!: No compile log was found." }, d.Boxes);
                Assert.False(d.Get<TextBox>("textBox1").Visible);
            });
        }

        [Fact]
        public void About_ShowsTheThreeInformationBoxes()
        {
            Driver.Run(d =>
            {
                d.Click("funDravofenToolStripMenuItem");
                d.Click("instructionsToolStripMenuItem");
                d.Click("versionToolStripMenuItem");
                // Only the caption before each colon is compared. The version box text must end
                // with the version string.
                Assert.Equal(new[] { "About", "Instructions", "Current Version" }, d.Boxes.ConvertAll(b => b.Substring(0, b.IndexOf(':'))));
                Assert.EndsWith("1.3.0 Beta", d.Boxes[2]);
            });
        }

        [Fact]
        public void Close_FadesOutAndEnds()
        {
            Driver.Run(d =>
            {
                d.Form.Close();
                // The fade-out finishes inside Close, so opacity is already zero and the form
                // disposed when it returns.
                Assert.True(d.Form.Opacity <= 0);
                Assert.True(d.Form.IsDisposed);
            });
        }
    }
}
