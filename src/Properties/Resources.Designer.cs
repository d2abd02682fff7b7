namespace QC_Editor.Properties
{
    using System.Drawing;
    using System.Resources;

    // Strongly-typed access to Resources.resx
    internal class Resources
    {
        private static ResourceManager resourceMan = new ResourceManager("QC_Editor.Properties.Resources", typeof(Resources).Assembly);

        internal static string NoticeCD { get { return resourceMan.GetString("NoticeCD"); } }
        internal static Bitmap Open_Icon { get { return (Bitmap)resourceMan.GetObject("Open_Icon"); } }
        internal static Bitmap Save { get { return (Bitmap)resourceMan.GetObject("Save"); } }
        internal static Bitmap Compile { get { return (Bitmap)resourceMan.GetObject("Compile"); } }
        internal static Bitmap InPUT { get { return (Bitmap)resourceMan.GetObject("InPUT"); } }
        internal static Bitmap Folder { get { return (Bitmap)resourceMan.GetObject("Folder"); } }
        internal static Bitmap Log { get { return (Bitmap)resourceMan.GetObject("Log"); } }
        internal static Bitmap cmd { get { return (Bitmap)resourceMan.GetObject("cmd"); } }
        internal static Bitmap info { get { return (Bitmap)resourceMan.GetObject("info"); } }
    }
}
