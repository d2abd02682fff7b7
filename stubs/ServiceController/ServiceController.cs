// Stand-in for System.ServiceProcess.ServiceController, for builds off Windows, where Mono's
// throws NotImplementedException. A service counts as running while the process whose id is
// written in <temp folder>/<service name>.pid lives.
using System.Diagnostics;
using System.IO;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus { Stopped = 1, Running = 4 }

    public class ServiceController
    {
        readonly string serviceName;

        public ServiceController(string name)
        {
            serviceName = name;
        }

        public ServiceControllerStatus Status
        {
            get
            {
                try
                {
                    var pid = int.Parse(File.ReadAllText(Path.Combine(Path.GetTempPath(), serviceName + ".pid")).Trim());
                    using (var process = Process.GetProcessById(pid))
                        return process.HasExited ? ServiceControllerStatus.Stopped : ServiceControllerStatus.Running;
                }
                catch (Exception e) when (e is IOException || e is FormatException || e is ArgumentException)
                {
                    return ServiceControllerStatus.Stopped; // no pid file, or no such process
                }
            }
        }
    }
}
