/*
 * Carries the command-line options Main parses: three switch flags, an optional parent process ID
 * and the full input file path.
 */
namespace Braranex.Aves.RemoteTasks.LegacyTools.VisualizzaDoc
{
    internal class AppParameters
    {
        public bool ConsoleMode { get; set; }
        public bool TestMode { get; set; }
        public int? ParentProcessID { get; set; }
        public bool ExecOnTerminalClient { get; set; }
        public string OriginalInputFilePath { get; set; }
    }
}
