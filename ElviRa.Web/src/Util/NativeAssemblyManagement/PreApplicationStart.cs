/*
 * Sets up native DLL lookup for the process. It first limits searches to the default directories,
 * then adds each folder in the AppDomain's relative search path so that native libraries there can
 * load.
 */
using System;
using System.Runtime.InteropServices;

namespace ElviRa.Web.Util.NativeAssemblyManagement {

    internal class PreApplicationStart {
        private const uint LOAD_LIBRARY_SEARCH_DEFAULT_DIRS = 0x00001000;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto )]
        static extern bool SetDefaultDllDirectories(uint DirectoryFlags);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr AddDllDirectory(string NewDirectory);

        public static void Start() {
            if (!SetDefaultDllDirectories(LOAD_LIBRARY_SEARCH_DEFAULT_DIRS))
            {
                // Converts the last Win32 error into an HRESULT and throws it as an exception.
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
            }

            var binpaths = AppDomain.CurrentDomain.RelativeSearchPath.Split(new char[] { ';' });
            foreach (var bin in binpaths) {
                if (AddDllDirectory(bin) == IntPtr.Zero) {
                    // A failure on any folder throws at once and leaves the later folders
                    // unregistered.
                    Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                }
            }
        }

    }
}
