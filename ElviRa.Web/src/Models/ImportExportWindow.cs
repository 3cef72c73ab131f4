/*
 * Holds a daily import window as local times of day; the legacy subclass accepts UTC times and
 * converts them on assignment.
 */
using System;

namespace ElviRa.Web.Models {
    public class ImportWindow {
        public TimeSpan OpenTimeLocal { get; set; }
        public TimeSpan CloseTimeLocal { get; set; }
    }

    public class ImportWindowsLegacy : ImportWindow {
        /// <summary>
        /// Adds the time to today's UTC date, converts that moment with Global.Time.ToLocal and
        /// keeps only the time of day, so a result that crosses midnight wraps around.
        /// </summary>
        private static TimeSpan FromUtc(TimeSpan value) {
            var today = Global.Time.ToLocal(DateTime.UtcNow.Date + value);
            return today.TimeOfDay;
        }

        public TimeSpan OpenTime { set { OpenTimeLocal = FromUtc(value); } }
        public TimeSpan CloseTime { set { CloseTimeLocal = FromUtc(value); } }
    }
}
