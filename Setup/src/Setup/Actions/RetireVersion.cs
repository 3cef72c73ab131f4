/*
 * Queues the removal of a version's symlinks, NGEN images, GAC entries and setup registry key.
 */
using System;
using ElviRa.Setup.Install;
using ElviRa.Setup.Utility;

namespace Setup.Actions
{
    public class RetireVersion : CommitSequence
    {
        /// <summary>
        /// The version key is computed once and passed on, so the condition lambda captures that
        /// string.
        /// </summary>
        public RetireVersion(Version version) : this(version, version.VersionKey())
        {
        }

        private RetireVersion(Version version, string versionKey)
            : base(String.Format("Retire version {0}", version), () => versionKey.RegKeyExists() && versionKey.RegValueCount() == 0)
        {
            Add(new UninstallSymlinks(version));
            Add(new UninstallFromNGEN(version));
            Add(new UninstallFromGAC(version));
            Add(new UninstallReg(version.SetupKey()));
        }
    }
}
