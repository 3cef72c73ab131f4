/*
 * Keeps a publish timestamp in the Meta/Settings profile: each Publish bumps the Rev counter,
 * writes the current UTC time under Rev/RevN and points Current at that node's path.
 * CurrentVersion follows Current to read the stored time once and cache it, and the constructor
 * publishes when none exists yet.
 */
using System;
using System.Globalization;
using ElviRa.Profile;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Util
{
    public class MetaPublisher : IMetaPublisher
    {
        private readonly IProfile MetaProfile;

        public MetaPublisher(MetaSettingsProfile metaProfile)
        {
            MetaProfile = metaProfile;
            if (CurrentVersion == null)
            {
                Publish();
            }
        }

        private DateTime? _currentVersion;

        private object CurrentVersion
        {
            get
            {
                if (!_currentVersion.HasValue)
                {
                    var ver = MetaProfile["Current"].Value;
                    if (ver != null)
                    {
                        _currentVersion = DeserializeVersion(MetaProfile[ver].Value);
                    }
                }
                return _currentVersion;
            }
        }

        /// <summary>
        /// Reads only the cached field; after construction it is set, either by the constructor's
        /// load or by its Publish.
        /// </summary>
        public DateTime? LastPublished { get { return _currentVersion; } }

        private string GenerateTimestampAndReturnThePathToIt()
        {
            // A missing Rev reads as 0 through Convert.ToInt32; with Rev "4" the time goes to
            // Rev/Rev4 and Rev becomes "5".
            var revInt = Convert.ToInt32(MetaProfile["Rev"].Value);
            var revPath = revInt;
            MetaProfile["Rev"].Value = (revInt + 1).ToString();
            var revProfile = MetaProfile["Rev/Rev" + revPath.ToString()];
            var now = DateTime.UtcNow;
            _currentVersion = now;
            revProfile.Value = SerializeVersion(now);
            return revProfile.Path;
        }

        public void Publish()
        {
            MetaProfile["Current"].Value = GenerateTimestampAndReturnThePathToIt();
        }

        public static string SerializeVersion(DateTime version)
        {
            version.MustBeUtc();
            return version.ToIso8601();
        }

        public static DateTime DeserializeVersion(string version)
        {
            // Text without a zone is taken as local time; every result is converted to UTC.
            return DateTime.Parse(version, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal | DateTimeStyles.AdjustToUniversal);
        }
    }
}
