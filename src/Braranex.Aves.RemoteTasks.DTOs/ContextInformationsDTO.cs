/*
 * Plain property bag describing where the caller runs: terminal-server flag, full machine name,
 * full user name and Aves version.
 */
namespace Braranex.Aves.RemoteTasks.DTOs
{
    public class ContextInformationsDTO
    {
        public bool AvesIsOnTerminalServer { get; set; }

        public string FullMachineName { get; set; }

        public string FullUsername { get; set; }

        public string AvesVersion { get; set; }

        public ContextInformationsDTO()
        {
        }
    }
}
