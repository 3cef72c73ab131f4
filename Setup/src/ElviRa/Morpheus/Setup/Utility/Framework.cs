/*
 * Reads the .NET Framework 4.5-or-later details from the local machine registry, separately for
 * the 32-bit and 64-bit registry views. Each view is loaded the first time its property is read
 * and is then cached. Load returns null when the key is missing or any read fails, and the
 * property then substitutes a stub, so callers never get null. The registry Release number is
 * matched against a descending table to choose a version and description, and the other details
 * come straight from values of the same key.
 */
using System;
using System.Linq;
using Microsoft.Win32;

namespace ElviRa.Morpheus.Setup.Utility {
    public static class Framework {
        private static readonly FrameworkInfo MissingFramework = new StubFrameworkInfo("Missing .NET Framework information!");
        private static readonly FrameworkInfo NoFramework = new StubFrameworkInfo("No .NET Framework installed");

        /// <summary>
        /// Null means not loaded yet; because a failed load is replaced by MissingFramework, the
        /// failure is cached too and the registry is not queried again.
        /// </summary>
        private static FrameworkInfo _installed32;
        public static FrameworkInfo Installed32 {
            get {
                if (_installed32 == null) {
                    var framework = DotNetFramework45Info.Load(RegistryView.Registry32);
                    _installed32 = framework ?? MissingFramework;
                }
                return _installed32;
            }
        }

        private static FrameworkInfo _installed64;
        public static FrameworkInfo Installed64 {
            get {
                // When there is no 64-bit side, this returns NoFramework on every call and never
                // fills the cache.
                if (!Has64bit) return NoFramework;

                if (_installed64 == null) {
                    var framework = DotNetFramework45Info.Load(RegistryView.Registry64);
                    _installed64 = framework ?? MissingFramework;
                }
                return _installed64;
            }
        }

        public static bool Has64bit => CurrentProcess.IsNative64 || CurrentProcess.IsWow64;

        public interface FrameworkInfo {
            Version Version { get; }
            string Description { get; }
            Version RuntimeVersion { get; }
            string InstallPath { get; }
        }

        private class StubFrameworkInfo : FrameworkInfo {
            private static readonly Version ZeroVersion = new Version("0.0");

            public StubFrameworkInfo(string description) {
                Description = description;
            }

            public Version Version => ZeroVersion;
            public string Description { get; }
            public Version RuntimeVersion => ZeroVersion;
            public string InstallPath => "";

            public override string ToString() {
                return Description;
            }
        }

        private class DotNetFramework45Info : FrameworkInfo {
            private int Release { get; }
            public Version Version { get; }
            public string Description { get; }
            public Version RuntimeVersion { get; }
            private Version BuildVersion { get; }
            public string InstallPath { get; }

            /// <summary>
            /// Returns null instead of throwing: a missing v4\Full key, or any exception from
            /// opening, reading or parsing (including one in the constructor), ends in the bare
            /// catch.
            /// </summary>
            public static DotNetFramework45Info Load(RegistryView view) {
                try {
                    using (var frameworksKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                    using (var framework45Key = frameworksKey.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full")) {
                        if (framework45Key != null)
                            return new DotNetFramework45Info(framework45Key);
                    }
                }
                catch { }
                return null;
            }

            /// <summary>
            /// Every value is read eagerly, so a wrongly typed or malformed registry value throws
            /// here and makes Load return null.
            /// </summary>
            private DotNetFramework45Info(RegistryKey key) {
                var framework = GetKnownFramework(key, "Release");
                Release = framework.Release;
                Version = framework.Version;
                Description = framework.Description;
                // TargetVersion becomes RuntimeVersion, and the key's own Version value becomes
                // the build version; an absent value reads as 0.0.
                RuntimeVersion = GetVersion(key, "TargetVersion");
                BuildVersion = GetVersion(key, "Version");
                InstallPath = GetValue<string>(key, "InstallPath");
            }

            public override string ToString() {
                return $"{Description}; {InstallPath}; Runtime {RuntimeVersion}; Build {BuildVersion}; Release {Release}";
            }

            private class KnownFramework {
                public readonly int Release;
                public readonly Version Version;
                public readonly string Description;

                public KnownFramework(int release, string version, string description) : this(release, new Version(version), description) { }

                public KnownFramework(int release, Version version, string description) {
                    Release = release;
                    Version = version;
                    Description = description;
                }
            }

            /// <summary>
            /// An absent value yields default(T), which is 0 for int and null for string; a value
            /// stored with a different type makes the cast throw.
            /// </summary>
            private static T GetValue<T>(RegistryKey key, string name) {
                return (T) key.GetValue(name, default(T));
            }

            // https://blogs.msdn.microsoft.com/astebner/2014/05/12/tip-11-determining-what-version-of-the-net-framework-is-installed/
            // https://learn.microsoft.com/en-us/dotnet/framework/versions-and-dependencies#detect-net-framework-versions-ring-1-8
            private static readonly KnownFramework[] _knownFrameworks = {
                new KnownFramework(528040, "4.8", ".NET Framework 4.8"),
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

            /// <summary>
            /// Release is read as an int, so a missing value gives 0, which matches no table entry
            /// and ends as Unknown .NET Framework.
            /// </summary>
            private static KnownFramework GetKnownFramework(RegistryKey key, string name) => GetKnownFramework(GetValue<int>(key, name));

            private static KnownFramework GetKnownFramework(int release) {
                // FirstOrDefault takes the first entry whose Release is not above the given one,
                // and that is the highest such entry only because the table is in descending
                // Release order; for example, 378758 passes every larger entry and stops at the
                // 4.5.1 entry with that exact number.
                var framework = _knownFrameworks.FirstOrDefault(known => release >= known.Release)
                        ?? new KnownFramework(release, "0.0", "Unknown .NET Framework");
                // A release above the matched entry keeps that entry's version but is reported as
                // newer: 400000 matches the 394806 entry, so the result is version 4.6.2, Release
                // 400000, with the description Later than .NET Framework 4.6.2.
                if(release > framework.Release) {
                    framework = new KnownFramework(release, framework.Version, $"Later than {framework.Description}");
                }
                return framework;
            }

            private static Version GetVersion(RegistryKey key, string name) => ParseVersion(GetValue<string>(key, name));
            /// <summary>
            /// Null becomes 0.0; a non-null string that is not a valid version throws, and Load
            /// catches it.
            /// </summary>
            private static Version ParseVersion(string versionString) => Version.Parse(versionString ?? "0.0");
        }
    }
}
