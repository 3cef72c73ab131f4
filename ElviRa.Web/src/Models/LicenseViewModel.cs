/*
 * Copies the current licensing settings at construction into read-only properties for display. It
 * formats the expiry date in local time and masks directory paths in any license error message.
 * The active account count is fetched on every read, and the derived flags combine it with the
 * stored limit.
 */
using System;
using System.Text.RegularExpressions;
using ElviRa.Licensing;
using ElviRa.Security;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models {
    public class LicenseViewModel {
        private static readonly Regex filePathRegexp = PathRegex();

        public LicenseViewModel() {
            var licensingSettings = LicensingSettings.Current;
            this.ActiveUserLimit = licensingSettings.MaxAllowedActiveUsers;
            this.IsLimitedActiveUsers = !licensingSettings.IsUnlimitedActiveUsers;
            this.LicensedTo = licensingSettings.LicensedTo;
            this.EditionId = licensingSettings.EditionId;
            this.IsTrial = licensingSettings.IsTrial;
            this.IsExpiringLicense = licensingSettings.IsExpiringLicense;
            // Converts the expiration to local time and drops the time of day; a license that
            // doesn't expire shows the word never.
            this.LicenseExpiration = this.IsExpiringLicense
                ? new DB.DateTime(Global.Time.ToLocal(licensingSettings.LicenseExpirationDate).Date).ToString()
                : "never";

            this.HasLicenseException = licensingSettings.LicenseException != null;
            if(this.HasLicenseException) {
                this.LicenseException = licensingSettings.LicenseException.Message;
                this.LicenseException = filePathRegexp.Replace(this.LicenseException, "*************");
            }
        }

        public int ActiveUserLimit { get; private set; }

        public bool HasLicenseException { get; private set; }

        public string LicenseException { get; private set; }

        public bool IsExpiringLicense { get; private set; }

        public bool IsLimitedActiveUsers { get; private set; }

        public bool IsTrial { get; private set; }

        public string LicenseExpiration { get; private set; }

        public string LicensedTo { get; private set; }

        /// <summary>
        /// Resolved on each read, so the count is not stored and can change between reads.
        /// </summary>
        public int ActiveAccounts => Locator.Resolve<IAuthenticator>().ActiveCount;

        public bool HasSupportInfo => this.IsTrial || this.HasLicenseException || this.IsLimitedActiveUsers || this.IsExpiringLicense;

        /// <summary>
        /// True only when a limit applies and active accounts exceed it; a count equal to the limit
        /// is not over.
        /// </summary>
        public bool ExceededUserLimit => this.IsLimitedActiveUsers && this.ActiveAccounts > this.ActiveUserLimit;

        public string EditionId { get; }

        /// <summary>
        /// Matches a drive letter or a UNC host of dot-separated names, then zero or more
        /// backslash-prefixed segments, with a lookahead that ends the match before a backslash so
        /// the last segment stays out. IgnorePatternWhitespace drops the layout spaces, and
        /// ExplicitCapture makes the groups non-capturing.
        /// </summary>
        private static Regex PathRegex() {
            var driveLetterPattern =
               @"[a-z]:";
            var namePattern =
               @"(" +
               @"   [a-z0-9]" +
               @"   [a-z0-9_-]*" +
               @")";
            var uncHostPattern =
               @"\\\\" + namePattern +
               @"   (" +
               @"     \."+ namePattern +
               @"   )*";
            var hostPattern =
               @"(" +
               @"   " + driveLetterPattern +
               @"|" + uncHostPattern +
               @")";
            var namespacePattern =
               @"(" +
               @"   \\" + @"[^<>:""/\\|?*\x00-\x1F]+" +
               @")";
            var directoryPathPattern =
               hostPattern +
               @"" + namespacePattern +  @"*(?=\\)";
            return new Regex(directoryPathPattern,
               RegexOptions.IgnoreCase |
               RegexOptions.ExplicitCapture |
               RegexOptions.IgnorePatternWhitespace);
        }
    }
}
