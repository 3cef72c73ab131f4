/*
 * Manages daily import time windows. They are validated for positive spans and overlaps,
 * normalized into spans within one day, stored under a global config key, checked against a time,
 * and listed as text. Normalizing splits a window that crosses midnight into two. WindowOpen
 * reports true whenever the ImportWindowsEnabled setting is not a parsable true.
 */
namespace ElviRa.Web.Models {
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using ElviRa.Utility;
    using ElviRa.Utility.Extensions;
    using Util;
    using DocumentStorage;
    using ElviRa.Web.DomainServices;

    public class ImportService : IImportService {
        private const string ImportWindowTypeRealm = "ImportWindows";
        private const string ImportWindowsKey = "Default";

        private readonly ILocalizer _localizer;
        private readonly IConfigRepository _configRepository;

        public ImportService(ILocalizer localizer, IConfigRepository configRepository) {
            _localizer = localizer;
            _configRepository = configRepository;
        }

        public bool ValidateWindows(IEnumerable<ImportWindow> importWindows, out string message) {
            message = null;
            if(importWindows == null) {
                return true;
            }

            // This check runs before the overlap check, so a window that closes at or before its
            // opening time reports the span message.
            var allPositiveSpans = importWindows.All(window => window.OpenTimeLocal < window.CloseTimeLocal);
            if(!allPositiveSpans) {
                message = _localizer.Resolve("Admin'ImportWindows'Validation'PositiveSpans");
                return false;
            }

            // Windows are taken in order of opening time, and each opening is compared with the
            // previous window's close. Example: 08:00–10:00 followed by 09:00–11:00 overlaps. A
            // window opening at exactly 10:00 after one closing at 10:00 does not.
            var lastCloseTime = TimeSpan.MinValue;
            var noOverlaps = true;
            importWindows.OrderBy(window => window.OpenTimeLocal).ForEach(window => {
                if(window.OpenTimeLocal < lastCloseTime) {
                    noOverlaps = false;
                }
                lastCloseTime = window.CloseTimeLocal;
            });

            if(!noOverlaps) {
                message = _localizer.Resolve("Admin'ImportWindows'Validation'Overlaps");
                return false;
            }

            return true;
        }

        /// <summary>
        /// One day, used as the wrap amount and as the latest allowed close.
        /// </summary>
        private static readonly TimeSpan EndOfDay = new TimeSpan(1, 0, 0, 0);
        private static readonly TimeSpan BeginningOfDay = new TimeSpan(0, 0, 0, 0);

        public void SaveWindows(IEnumerable<ImportWindow> importWindows) {
            _configRepository.StoreGlobal(ImportWindowTypeRealm, ImportWindowsKey, Normalize(importWindows));
        }

        public IEnumerable<ImportWindow> LoadWindows() {
            return Normalize(_configRepository.RetrieveGlobal<IEnumerable<ImportWindowsLegacy>>(ImportWindowTypeRealm, ImportWindowsKey));
        }

        public IEnumerable<ImportWindow> Normalize(IEnumerable<ImportWindow> windows) {
            return windows == null ? new ImportWindow[0] : windows.SelectMany(Normalize);
        }

        private static IEnumerable<ImportWindow> Normalize(ImportWindow window) {
            return Normalize(window.OpenTimeLocal, window.CloseTimeLocal);
        }

        /// <summary>
        /// The opening time is first wrapped into one day, and the close is pushed past the
        /// opening. Example: 22:00–02:00 gives a close of 26:00, which splits into 22:00–24:00 and
        /// 00:00–02:00. Equal times such as 10:00–10:00 become a full day split at midnight.
        /// </summary>
        private static IEnumerable<ImportWindow> Normalize(TimeSpan open, TimeSpan close) {
            while(open >= EndOfDay) {
                open -= EndOfDay;
            }

            while(open < BeginningOfDay) {
                open += EndOfDay;
            }

            while(close <= open) {
                close += EndOfDay;
            }

            if(close <= EndOfDay) {
                yield return new ImportWindow { OpenTimeLocal = open, CloseTimeLocal = close };
            } else {
                yield return new ImportWindow { OpenTimeLocal = open, CloseTimeLocal = EndOfDay };
                yield return new ImportWindow { OpenTimeLocal = BeginningOfDay, CloseTimeLocal = close - EndOfDay };
            }
        }

        public bool WindowOpen(DateTime at) {
            if(ImportWindowsEnabled()) {
                var atTime = at.TimeOfDay;
                return LoadWindows().Any(window => InWindow(atTime, window));
            }
            return true;
        }

        private static bool InWindow(TimeSpan atTime, ImportWindow importWindow) {
            // Both bounds are exclusive, so a time exactly at an opening or closing time is
            // outside the window.
            return importWindow.OpenTimeLocal < atTime && importWindow.CloseTimeLocal > atTime;
        }

        public string WindowTimesText() {

            // The "hh" format shows the hours component only, so a 24:00 close prints as 00:00.
            var windowOpenTextBuilder = StringExtensions.Join(
                LoadWindows()
                    .OrderBy(window => window.OpenTimeLocal)
                    .Select(window => window.OpenTimeLocal.ToString(@"hh\:mm") + " ⇒ " + window.CloseTimeLocal.ToString(@"hh\:mm")),
                "; ");

            // When there are no windows, the text is blank and the localized "None" is returned.
            return !windowOpenTextBuilder.IsBlank()
                ? windowOpenTextBuilder
                : _localizer.Resolve("None");
        }

        private bool ImportWindowsEnabled() {
            var setting = ConfigurationManager.AppSettings["ImportWindowsEnabled"];
            bool enabled;
            // A missing or unparsable setting counts as disabled.
            return bool.TryParse(setting, out enabled) && enabled;
        }
    }
}
