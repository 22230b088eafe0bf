/*
 * Runs the legacy engine executables found in a given program directory. Each Exec method builds
 * the path of one engine and joins its arguments into a command line with JoinArguments. It then
 * starts the process and blocks the calling thread until the process exits or the timeout passes.
 * The methods differ only in executable name and timeout.
 */
using System.Linq;
using System.Diagnostics;
using Braranex.SDK.CommonsUtils;

namespace Braranex.Aves.RemoteTasks.LegacyTools.Utils
{
    public static class CompatibilityModeUtils
    {
        public static void ExecArchiviaDoc(string progDirPath, params string[] args)
        {
            string executableFilePath =
                PathsUtils.CombineWinPath(progDirPath, "ArchiviaDoc.Engine.exe");

            ProcessStartInfo psInfo = new ProcessStartInfo(executableFilePath,
                                                           JoinArguments(args));

            Process engineProcess = Process.Start(psInfo);

            // WaitForExit returns false on timeout, but the result is dropped. The method returns
            // either way, and the engine process is neither stopped nor checked for an exit code.
            engineProcess.WaitForExit(600000); // 10 Minutes timeout...
        }

        public static void ExecVisualizzaDoc(string progDirPath, params string[] args)
        {
            string executableFilePath =
                PathsUtils.CombineWinPath(progDirPath, "VisualizzaDoc.Engine.exe");

            ProcessStartInfo psInfo = new ProcessStartInfo(executableFilePath,
                                                           JoinArguments(args));

            Process engineProcess = Process.Start(psInfo);

            engineProcess.WaitForExit(300000); // 5 Minutes timeout...
        }

        public static void ExecStampa(string progDirPath, params string[] args)
        {
            string executableFilePath =
                PathsUtils.CombineWinPath(progDirPath, "Stampa.Engine.exe");

            ProcessStartInfo psInfo = new ProcessStartInfo(executableFilePath,
                                                           JoinArguments(args));

            Process engineProcess = Process.Start(psInfo);

            engineProcess.WaitForExit(600000); // 10 Minutes timeout...
        }

        public static void ExecNaviga(string progDirPath, params string[] args)
        {
            string executableFilePath =
                PathsUtils.CombineWinPath(progDirPath, "Naviga.Engine.exe");

            ProcessStartInfo psInfo = new ProcessStartInfo(executableFilePath,
                                                           JoinArguments(args));

            Process engineProcess = Process.Start(psInfo);

            engineProcess.WaitForExit(60000); // 1 Minute timeout...
        }

        // Joins the arguments of a command line, quoting those that hold a space
        private static string JoinArguments(string[] args)
        {
            // A tab also triggers quoting. For example, the arguments a b and c give "a b" c. Each
            // element must be non-null, and with no arguments the command line is empty.
            return string.Join(" ", args.Select(a => a.IndexOfAny(new[] { ' ', '\t' }) >= 0 ? "\"" + a + "\"" : a));
        }
    }
}
