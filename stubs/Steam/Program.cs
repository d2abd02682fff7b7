// Stand-in for Steam, the host program QC Editor needs running: it records itself as Steam's
// installer does (HKCU\Software\Valve\Steam, value SteamExe), writes its process id to
// <temp folder>/Steam Client Service.pid, and runs until it is ended.
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;

namespace Steam
{
    static class Program
    {
        static void Main()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Valve\Steam"))
                key.SetValue("SteamExe", Assembly.GetEntryAssembly().Location);
            File.WriteAllText(Path.Combine(Path.GetTempPath(), "Steam Client Service.pid"), Process.GetCurrentProcess().Id.ToString());
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
