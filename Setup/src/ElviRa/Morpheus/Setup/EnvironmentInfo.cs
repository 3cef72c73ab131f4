/*
 * Exposes facts about the machine, the runtime, the current process and the user as read-only
 * properties. Each value is read live from Environment or CurrentProcess on every access.
 */
using System;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup
{
    public class EnvironmentInfo
    {
        public OperatingSystem OperatingSystem
        {
            get { return Environment.OSVersion; }
        }

        public Version CLR
        {
            get { return Environment.Version; }
        }

        public String MachineName
        {
            get { return Environment.MachineName; }
        }

        public int Bitness
        {
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, giving 32 or 64. This
            // reflects the process's pointer width, not the operating system's.
            get { return IntPtr.Size * 8; }
        }

        public bool IsWow64
        {
            get { return CurrentProcess.IsWow64; }
        }

        public int ProcessorCount
        {
            get { return Environment.ProcessorCount; }
        }

        public string SystemDirectory
        {
            get { return Environment.SystemDirectory; }
        }

        public string UserDomainName
        {
            get { return Environment.UserDomainName; }
        }

        public bool UserInteractive
        {
            get { return Environment.UserInteractive; }
        }

        public string UserName
        {
            get { return Environment.UserName; }
        }
    }
}
