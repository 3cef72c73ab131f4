/*
 * Formats a duration as its amount followed by a localized unit name.
 */
namespace ElviRa.Web.Util {

    public static class DurationExtensions {
        public static string LocalizationTag(this Duration duration) {
            // Only an amount of exactly 1 uses Single; an amount of 0 or 2 gives Plural.
            return string.Format("DurationUnits'{0}'{1}", duration.Amount == 1 ? "Single" : "Plural", duration.Units);
        }

        public static string ToLocalizedString(this Duration duration, ILocalizer loc) {
            return duration.Amount + " " + loc.Resolve(duration.LocalizationTag());
        }
    }
}
