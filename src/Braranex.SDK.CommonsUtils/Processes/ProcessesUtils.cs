/*
 * Finds the parent of a process by taking a kernel32 Toolhelp process snapshot and walking its
 * entries with Process32First and Process32Next until one has the requested id. The snapshot
 * handle comes back wrapped in SafeSnapshotHandle, and the using block closes it through
 * CloseHandle on every exit path, including the early returns and throws. One PROCESSENTRY32 value
 * is reused for each step of the walk.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;
using System.ComponentModel;
using System.Security;

namespace Braranex.SDK.CommonsUtils
{
    /// <summary>
    /// Contains utility operations relative to processes
    /// </summary>
    public static class ProcessesUtils
    {

        #region Implementative stuff

        [SuppressUnmanagedCodeSecurity]
        [HostProtection(SecurityAction.LinkDemand, MayLeakOnAbort = true)]
        internal sealed class SafeSnapshotHandle : SafeHandleMinusOneIsInvalid
        {
            /// <summary>
            /// Only the kernel32 apis can be invoked from reliableevent handlers   
            /// </summary>
            [DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
            [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
            private static extern Boolean CloseHandle(IntPtr handle);

            /// <summary>
            /// The interop marshaler uses this parameterless constructor to create the wrapper for
            /// the handle returned by CreateToolhelp32Snapshot; passing true makes the wrapper own
            /// the handle and release it.
            /// </summary>
            internal SafeSnapshotHandle()
                : base(true)
            {
            }

            /// <summary>
            /// Wraps an existing handle.
            /// </summary>
            [SecurityPermissionAttribute(SecurityAction.LinkDemand, UnmanagedCode = true)]
            internal SafeSnapshotHandle(IntPtr handle)
                : base(true)
            {
                SetHandle(handle);
            }

            /// <summary>
            /// SafeHandle calls this when the wrapper is disposed or finalized with a valid handle;
            /// the CloseHandle result tells it whether the release succeeded.
            /// </summary>
            protected override Boolean ReleaseHandle()
            {
                return CloseHandle(handle);
            }
        }

        /// <summary>
        /// Field order and types must match the native entry, because Marshal.SizeOf of this struct
        /// is written into dwSize and the native calls fill it in place.
        /// </summary>
        private struct PROCESSENTRY32
        {
            public uint dwSize;
            public uint cntUsage;
            public uint th32ProcessID;
            public IntPtr th32DefaultHeapID;
            public uint th32ModuleID;
            public uint cntThreads;
            public uint th32ParentProcessID;
            public Int32 pcPriClassBase;
            public uint dwFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szExeFile;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern SafeSnapshotHandle CreateToolhelp32Snapshot(SnapshotFlags flags, uint id);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern Boolean Process32First(SafeSnapshotHandle hSnapshot, ref PROCESSENTRY32 lppe);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern Boolean Process32Next(SafeSnapshotHandle hSnapshot, ref PROCESSENTRY32 lppe);

        [Flags]
        private enum SnapshotFlags : uint
        {
            HeapList = 0x00000001,
            Process = 0x00000002,
            Thread = 0x00000004,
            Module = 0x00000008,
            Module32 = 0x00000010,
            All = (HeapList | Process | Thread | Module),
            Inherit = 0x80000000,
            NoHeaps = 0x40000000
        }

        private const Int32 ERROR_NO_MORE_FILES = 18;

        #endregion

        /// <summary>
        /// Retrieve the parent process id
        /// </summary>
        /// <param name="id">Proccess Id</param>
        /// <returns>
        /// Parent process id.
        /// -1 is returned when no process is found.
        /// </returns>
        public static int GetParentProcessId(int id)
        {
            PROCESSENTRY32 pe32 = new PROCESSENTRY32();
            // dwSize must be set before the first native call.
            pe32.dwSize = (UInt32)Marshal.SizeOf(typeof(PROCESSENTRY32));

            using (var hSnapshot = CreateToolhelp32Snapshot(SnapshotFlags.Process, (uint)id))
            {
                // An invalid handle means the snapshot failed; the parameterless Win32Exception
                // picks up the error kept by SetLastError.
                if (hSnapshot.IsInvalid)
                    throw new Win32Exception();

                if (!Process32First(hSnapshot, ref pe32))
                {
                    // ERROR_NO_MORE_FILES on the first call means the snapshot has no entries,
                    // reported as -1; any other error code is thrown.
                    int errno = Marshal.GetLastWin32Error();
                    if (errno == ERROR_NO_MORE_FILES)
                        return -1;
                    throw new Win32Exception(errno);
                }

                do
                {
                    // The first entry is checked too. Ids are unsigned natively, so id is cast to
                    // uint for the comparison and the parent id is cast back to int.
                    if (pe32.th32ProcessID == (uint)id)
                        return (int)pe32.th32ParentProcessID;
                }
                while (Process32Next(hSnapshot, ref pe32));
            }
            // Reached when Process32Next returns false before a match; its error code is not
            // examined, so any end of the walk gives -1.
            return -1;
        }

    }
}
