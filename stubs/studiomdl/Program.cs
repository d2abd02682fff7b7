// Stand-in for Valve's studiomdl.exe, the Source engine's model compiler: it reads the QC and
// the arguments as QC Editor passes them and prints a log computed from them. It builds no model.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace studiomdl
{
    static class Program
    {
        // Arguments: its own path (split where it holds spaces), the options, -game "<game folder>", the QC
        static int Main(string[] args)
        {
            var first = Array.FindIndex(args, a => a.EndsWith("studiomdl.exe", StringComparison.OrdinalIgnoreCase)) + 1;
            if (args.Length - 3 < first || args[args.Length - 3] != "-game")
                return Fail("usage: studiomdl [options] -game <game folder> <file.qc>");
            var gameFolder = args[args.Length - 2];
            var qcPath = args[args.Length - 1];
            if (!File.Exists(Path.Combine(gameFolder, "gameinfo.txt")))
                return Fail("can't find gameinfo.txt in " + gameFolder);
            string[] qc;
            try
            {
                qc = File.ReadAllLines(qcPath);
            }
            catch (IOException e)
            {
                return Fail("can't read " + qcPath + ": " + e.Message);
            }

            var options = args.Skip(first).Take(args.Length - 3 - first).ToArray();
            Console.WriteLine("Options: " + (options.Length == 0 ? "(none)" : string.Join(" ", options)));
            Console.WriteLine("Game folder: " + gameFolder);
            var qcFolder = Path.GetDirectoryName(qcPath);
            var smdFolder = qcFolder;
            string modelName = null;
            foreach (var line in qc)
            {
                var code = line.Split(new[] { "//" }, 2, StringSplitOptions.None)[0];
                var words = Regex.Matches(code, "\"[^\"]*\"|\\S+").Cast<Match>().Select(m => m.Value.Trim('"')).ToArray();
                if (words.Length > 1 && words[0] == "$cd")
                    smdFolder = Path.Combine(qcFolder, words[1]);
                if (words.Length > 1 && words[0] == "$modelname")
                    modelName = words[1];
                // Any word ending in .smd is checked, whatever command holds it, so an .smd named
                // in a comment-free string or an unknown command still counts; the real studiomdl
                // reads model files only as arguments of the commands that take them.
                foreach (var smd in words.Where(w => w.EndsWith(".smd", StringComparison.OrdinalIgnoreCase)))
                {
                    var smdPath = Path.Combine(smdFolder, smd);
                    if (!File.Exists(smdPath))
                        return Fail("can't find " + smdPath);
                    Console.WriteLine("Processing " + smdPath + " (" + File.ReadAllLines(smdPath).Length + " lines)");
                }
            }
            Console.WriteLine("Completed \"" + modelName + "\"");
            return 0;
        }

        static int Fail(string message)
        {
            Console.WriteLine("ERROR: " + message);
            return 1;
        }
    }
}
