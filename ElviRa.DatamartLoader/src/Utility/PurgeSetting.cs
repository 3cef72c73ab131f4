/*
 * Reads the DataRetentionDays app setting once at construction into an optional day count, exposed
 * as is and as an extraction day limit.
 */
using System;
using System.Configuration;
using log4net;

namespace ElviRa.Morpheus.Utility {
    public class PurgeSetting {
        private static readonly ILog _log = LogManager.GetLogger(typeof(PurgeSetting));

        private readonly int? _dataRetentionDays;

        public PurgeSetting(Timezone timezone) {
            var dayCount = ConfigurationManager.AppSettings["DataRetentionDays"];
            var value = 0;
            if(string.IsNullOrEmpty(dayCount)) {
                _log.WarnFormat("AppSetting 'DataRetentionDays' is not configured. Data purge will be disabled.");
            } else if(!int.TryParse(dayCount, out value) || value < 0) {
                throw new ArgumentOutOfRangeException("DataRetentionDays", dayCount, "invalid value");
            }
            // Example: "30" gives 30; a missing value or "0" gives null, which means no purge and
            // an ExtractionDayLimit of int.MaxValue; "-5" or "abc" throws above.
            _dataRetentionDays = value <= 0 ? default(int?) : value;
        }

        public int? RetentionDays {
            get { return _dataRetentionDays; }
        }

        public int ExtractionDayLimit {
            get { return _dataRetentionDays ?? int.MaxValue; }
        }
    }
}
