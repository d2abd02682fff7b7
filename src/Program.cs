/*
 * Starts the Windows Forms editor: enables visual styles, picks GDI text rendering before any
 * window exists, then runs MainForm until it closes.
 */
using System;
using System.Windows.Forms;

namespace QC_Editor
{
    static class Program
    {
        [STAThread]
        static void Main() // The program's start
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
