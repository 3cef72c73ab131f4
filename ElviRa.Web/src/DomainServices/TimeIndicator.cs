/*
 * Works out how far the current date has moved between a begin date and an optional end date, as a
 * percentage string and a days-left caption. Day counts come from TotalAndPastDays, which is also
 * told whether weekends count. The parameterless constructor means there is no marker at all.
 */
namespace ElviRa.Web.DomainServices {
    using System;
    using Util;
    using Utility;
    using Utility.Extensions;

    public class TimeIndicator : ITimeIndicator {

        public TimeIndicator() {
            Position = string.Empty;
        }

        public TimeIndicator(DateTime beginDate, DateTime now, DateTime? endDate, string resolvedText, bool showWeekends) {
            // Only the date part of now is used for day counting. The begin and end comparisons
            // below still use the full timestamp.
            var totalAndPastDays = TotalAndPastDays.Of(beginDate, now.Date, endDate, showWeekends);

            // TotalDays is set even when there is no end date.
            this.TotalDays = totalAndPastDays.TotalDays;

            // there is no specified end date, TimeProgressBar not applicable
            if (!endDate.HasValue) {

                // Returning here skips the caption, so Caption stays null.
                Position = string.Empty;
                return;
            }
            // IterationBeginDate is future
            else if (beginDate > now) {
                Position = "0";
                this.DaysLeft = totalAndPastDays.RemainingDays;
            }
            // IterationEndDate already past
            else if (now > endDate) {
                // A finished period always shows a full bar and zero days left.
                Position = "100.0";

                this.DaysLeft = 0;
            }
            else {
                double pastDays = totalAndPastDays.PastDays;
                double totalDays = totalAndPastDays.TotalDays;

                // Example: 3 past days out of 10 gives 0.3, which becomes 30. Math.Min keeps the
                // result at or below 100.
                var daysPercentage = (pastDays / totalDays);

                var position = Math.Min(daysPercentage * 100, 100);

                this.Position = position.Serialize();

                this.DaysLeft = totalAndPastDays.RemainingDays;
            }
            // resolvedText takes the days left as {0}.
            this.Caption = string.Format(resolvedText, this.DaysLeft);
        }

        public string Position { get; }
        public int DaysLeft { get; }
        public string Caption { get; }
        public int TotalDays { get; }
    }
}
