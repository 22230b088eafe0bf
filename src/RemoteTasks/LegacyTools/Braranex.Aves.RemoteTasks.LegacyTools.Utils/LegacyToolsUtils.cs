/*
 * Classifies a process as an Aves host by its process name and derives the connection ID used to
 * reach that host. GetParentProcessInfoFromParentProcess resolves the current process's parent and
 * passes its ID on.
 */
using System;
using Braranex.SDK.CommonsUtils;
using System.Diagnostics;

namespace Braranex.Aves.RemoteTasks.LegacyTools.Utils
{
    public static class LegacyToolsUtils
    {
        public static LegacyToolParentProcessInfo GetParentProcessInfoFromParentProcess(int currentProcessId)
        {
            // If the parent ID cannot be found, -1 is used instead. No process has that ID, so
            // GetProcessInfo hits its catch and returns the info without a process.
            try { return LegacyToolsUtils.GetProcessInfo(ProcessesUtils.GetParentProcessId(currentProcessId)); }
            catch (Exception) { return LegacyToolsUtils.GetProcessInfo(-1); }
        }

        public static LegacyToolParentProcessInfo GetProcessInfo(int processId)
        {
            LegacyToolParentProcessInfo info = new LegacyToolParentProcessInfo();

            try
            {
                info.ProcessInfo = Process.GetProcessById(processId);
                if (info.ProcessInfo != null) // see: http://stackoverflow.com/a/3346055
                {
                    // Compares the upper-cased process name. For process 4120 named wexa the
                    // connection ID is ABAL_4120, and for one named AvesNet it is NET_4120.
                    switch (info.ProcessInfo.ProcessName.ToUpper())
                    {
                        case "WEXA":
                            info.ProcessType = LegacyToolParentProcessInfo.ProcessTypes.Abal;
                            info.AavesConnectionID = "ABAL_" + info.ProcessInfo.Id.ToString();
                            break;

                        case "AVESNET":
                        case "AVESNET.VSHOST":
                            info.ProcessType = LegacyToolParentProcessInfo.ProcessTypes.AvesNet;
                            info.AavesConnectionID = "NET_" + info.ProcessInfo.Id.ToString();
                            break;

                        default:
                            info.ProcessType = LegacyToolParentProcessInfo.ProcessTypes.Others;
                            info.AavesConnectionID = null;
                            // Any other process name makes the method return null instead of the
                            // info object, whereas a failed lookup still returns the info.
                            return null;
                    }
                }
            }
            catch (Exception) { }

            return info;
        }
    }
}
