/*
 * Reports the bitness of the current process: IsNative64 from the pointer size, and IsWow64 by
 * asking Windows through IsWow64Process whether a 32-bit process runs on a 64-bit system.
 */
using System.Runtime.InteropServices;

namespace System.Diagnostics
{
    public class CurrentProcess
    {
        private class Win32
        {
            [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
            internal static extern bool IsWow64Process(IntPtr hProcess, out bool Wow64Process);
        }

        /// <summary>
        /// Each read returns a new Process object, which the caller disposes, as IsWow64 does.
        /// </summary>
        public static Process Instance => Process.GetCurrentProcess();

        public static bool IsNative64
        {
            get
            {
                return IntPtr.Size == 8;
            }
        }

        public static bool IsWow64
        {
            get
            {
                // Stays false when the call cannot be made; the API's own return value is not
                // inspected.
                var isWow64Process = false;
                try
                {
                    using (Process process = Instance)
                    {
                        Win32.IsWow64Process(process.Handle, out isWow64Process);
                    }
                }
                catch (EntryPointNotFoundException)
                {
                    // Windows 2000 / Server do not support it
                }
                return isWow64Process;
            }
        }
    }
}
