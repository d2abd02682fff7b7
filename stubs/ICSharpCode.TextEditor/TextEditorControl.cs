// Stand-in for ICSharpCode.TextEditor, which no registry here serves: a plain editable
// multiline text box with the members QC Editor calls. It keeps the display options and
// the highlighting name, and colours nothing.
using System.Windows.Forms;

namespace ICSharpCode.TextEditor.Document
{
    public enum LineViewerStyle { FullRow }
}

namespace ICSharpCode.TextEditor
{
    public class TextEditorControl : TextBox
    {
        public TextEditorControl()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Both;
            WordWrap = false;
            AcceptsTab = true;
            AcceptsReturn = true;
        }

        public string HighlightingName { get; private set; }
        public bool IsIconBarVisible { get; set; }
        public bool ShowVRuler { get; set; }
        public int VRulerRow { get; set; }
        public Document.LineViewerStyle LineViewerStyle { get; set; }

        public bool IsReadOnly
        {
            get { return ReadOnly; }
            set { ReadOnly = value; }
        }

        public void SetHighlighting(string name)
        {
            HighlightingName = name;
        }
    }
}
