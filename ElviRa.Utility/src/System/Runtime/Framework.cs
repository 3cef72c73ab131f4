/*
 * Reports the .NET Framework 4.5 or later recorded in the 32-bit and 64-bit registry views.
 * Installed32 and Installed64 each read the v4 Full setup key once and cache the result; a failed
 * or absent read yields a stub whose versions are 0.0. Installed64 reads the registry only when
 * the process is 64-bit or runs under WOW64. The Release registry value is mapped onto a table of
 * known releases to give the version and description.
 */
using System.Linq;
using Microsoft.Win32;

namespace System.Runtime
{
    public static class Framework
    {
        public interface FrameworkInfo
        {
            Version Version{get;}
            string Description{get;}
            Version RuntimeVersion{get;}
            string InstallPath{get;}
        }

        /// <summary>
        /// Caches on first read; a null from Load caches MissingFramework too, so the registry is
        /// not read again in this process.
        /// </summary>
        public static FrameworkInfo Installed32 => _installed32 ?? (_installed32 = DotNetFramework45Info.Load(RegistryView.Registry32) ?? MissingFramework);
        /// <summary>
        /// On a system without 64-bit support NoFramework is returned and nothing is cached.
        /// </summary>
        public static FrameworkInfo Installed64 => Has64bit ? (_installed64 ?? (_installed64 = DotNetFramework45Info.Load(RegistryView.Registry64) ?? MissingFramework)) : NoFramework;

        /// <summary>
        /// True for a 64-bit process, or for a 32-bit process running under WOW64 on a 64-bit
        /// system.
        /// </summary>
        public static bool Has64bit => Diagnostics.CurrentProcess.IsNative64 || Diagnostics.CurrentProcess.IsWow64;

        private static readonly FrameworkInfo MissingFramework = new StubFrameworkInfo("Missing .NET Framework information!");
        private static readonly FrameworkInfo NoFramework = new StubFrameworkInfo("No .NET Framework installed");

        private static FrameworkInfo _installed32;
        private static FrameworkInfo _installed64;

        /// <summary>
        /// Placeholder for absent information: versions are 0.0, the install path is empty, and
        /// ToString shows the description.
        /// </summary>
        private class StubFrameworkInfo : FrameworkInfo
        {
            public StubFrameworkInfo(string description)
            {
                Description = description;
            }

            public Version Version => ZeroVersion;
            public string Description{get;}
            public Version RuntimeVersion => ZeroVersion;
            public string InstallPath => "";

            public override string ToString()
            {
                return Description;
            }

            private static readonly Version ZeroVersion = new Version("0.0");
        }

        private class DotNetFramework45Info : FrameworkInfo
        {
            //This is a list of known registry values. Probably enough for most cases.
            private static readonly KnownFramework[] _knownFrameworks =
            {
                new KnownFramework(533325, "4.8.1", ".NET Framework 4.8.1"),
                new KnownFramework(533320, "4.8.1", ".NET Framework 4.8.1 (Windows 11 2022 Update)"),
                new KnownFramework(528449, "4.8", ".NET Framework 4.8 (Windows 11 and Windows Server 2022)"),
                new KnownFramework(528372, "4.8", ".NET Framework 4.8 (Windows 10 May/Oct 2020; May/Nov 2021; 2022 Update)"),
                new KnownFramework(528049, "4.8", ".NET Framework 4.8"),
                new KnownFramework(528040, "4.8", ".NET Framework 4.8 (Windows 10 May/Nov 2019 Update)"),
                new KnownFramework(461814, "4.7.2", ".NET Framework 4.7.2"),
                new KnownFramework(461808, "4.7.2", ".NET Framework 4.7.2 (Windows 10 April 2018 Update)"),
                new KnownFramework(461310, "4.7.1", ".NET Framework 4.7.1"),
                new KnownFramework(461308, "4.7.1", ".NET Framework 4.7.1 (Windows 10 Fall Creators Update)"),
                new KnownFramework(460805, "4.7", ".NET Framework 4.7"),
                new KnownFramework(460798, "4.7", ".NET Framework 4.7 (Windows 10 Creators Update)"),
                new KnownFramework(394806, "4.6.2", ".NET Framework 4.6.2"),
                new KnownFramework(394802, "4.6.2", ".NET Framework 4.6.2 (Windows 10 Anniversary Update)"),
                new KnownFramework(394271, "4.6.1", ".NET Framework 4.6.1"),
                new KnownFramework(394254, "4.6.1", ".NET Framework 4.6.1 (Windows 10)"),
                new KnownFramework(393297, "4.6", ".NET Framework 4.6"),
                new KnownFramework(393295, "4.6", ".NET Framework 4.6 (Windows 10)"),
                new KnownFramework(379893, "4.5.2", ".NET Framework 4.5.2"),
                new KnownFramework(378758, "4.5.1", ".NET Framework 4.5.1 (Windows 8/7 SP1/Vista SP2)"),
                new KnownFramework(378675, "4.5.1", ".NET Framework 4.5.1 (Windows 8.1)"),
                new KnownFramework(378389, "4.5", ".NET Framework 4.5"),
            };

            private class KnownFramework
            {
                public readonly int Release;
                public readonly Version Version;
                public readonly string Description;

                public KnownFramework(int release, string version, string description)
                    : this(release, new Version(version), description)
                {
                }

                public KnownFramework(int release, Version version, string description)
                {
                    Release = release;
                    Version = version;
                    Description = description;
                }
            }

            /// <summary>
            /// Release value as read from the registry, kept only for ToString.
            /// </summary>
            private int Release{get;}

            public Version Version { get; }
            public string Description { get; }
            public Version RuntimeVersion { get; }
            private Version BuildVersion { get; }
            public string InstallPath { get; }

            /// <summary>
            /// The try also covers the constructor, so any exception while opening the key or
            /// reading its values is swallowed and reported as null, like a missing key; the
            /// callers turn null into MissingFramework.
            /// </summary>
            public static DotNetFramework45Info Load(RegistryView view)
            {
                // https://msdn.microsoft.com/en-us/library/hh925568.aspx
                try
                {
                    using (var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                    {
                        using (var fullNetFramework = localMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
                        {
                            if (fullNetFramework != null) return new DotNetFramework45Info(fullNetFramework);
                        }
                    }
                }
                catch{}
                return null;
            }

            /// <summary>
            /// Release selects the known framework; TargetVersion and Version are parsed as
            /// versions and InstallPath is read as a string.
            /// </summary>
            private DotNetFramework45Info(RegistryKey key)
            {
                var knownFramework = GetKnownFramework(key, "Release");
                Release = knownFramework.Release;
                Version = knownFramework.Version;
                Description = knownFramework.Description;
                RuntimeVersion = GetVersion(key, "TargetVersion");
                BuildVersion = GetVersion(key, "Version");
                InstallPath = GetValue<string>(key, "InstallPath");
            }

            public override string ToString()
            {
                return $"{Description}; {InstallPath}; Runtime {RuntimeVersion}; Build {BuildVersion}; Release {Release}";
            }

            private static T GetValue<T>(RegistryKey key, string name)
            {
                // An absent value returns default(T): 0 for int, null for string.
                return (T) key.GetValue(name, default(T));
            }
            private static KnownFramework GetKnownFramework(RegistryKey key, string name)
            {
                return GetKnownFramework(GetValue<int>(key, name));
            }
            private static KnownFramework GetKnownFramework(int release)
            {
                // The table runs from the highest release down, so the first entry at or below the
                // value is the closest known release. E.g. 528050: 533325, 533320, 528449 and
                // 528372 are above it, 528049 matches, giving 4.8, and since 528050 exceeds 528049
                // the description becomes "Later than .NET Framework 4.8". A value below every
                // entry, including 0 for a missing value, gets version 0.0 and "Unknown .NET
                // Framework".
                var known = _knownFrameworks.FirstOrDefault(framework => release >= framework.Release)
                    ?? new KnownFramework(release, "0.0", "Unknown .NET Framework");
                if (release > known.Release)
                {
                    // It's a more recent release than any listed above
                    known = new KnownFramework(release, known.Version, "Later than " + known.Description);
                }
                return known;
            }

            private static Version GetVersion(RegistryKey key, string name)
            {
                return ParseVersion(GetValue<string>(key, name));
            }

            private static Version ParseVersion(string versionString)
            {
                // A missing value parses as 0.0; malformed text makes Version.Parse throw, which
                // Load's catch turns into null.
                return Version.Parse(versionString ?? "0.0");
            }
        }
    }
}
