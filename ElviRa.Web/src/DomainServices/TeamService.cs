/*
 * Produces localized text for a team's historical velocity and historical swag. Each reading sums
 * the estimates of closed work whose done date falls inside a sample window three times as long as
 * the target window. That sum is divided by three to give an average per target window, and the
 * result is formatted into a sentence. Both queries set ConsiderDeleted, so deleted items inside
 * the window still count.
 */
namespace ElviRa.Web.DomainServices {
    using System;
    using Util;
    using Utility.Extensions;

    public class TeamService : ITeamService {
        private readonly IDataRetriever _retriever;
        private readonly ElviRa.Web.Util.ILocalizer _localizer;
        private readonly ITimeProvider _time;

        /// <summary>
        /// Example: a 2-week target window gives a 6-week sample. A sum of 60 then reads as 20 per
        /// 2 weeks.
        /// </summary>
        private const int SampleSize = 3;

        public TeamService(IDataRetriever retriever, ElviRa.Web.Util.ILocalizer localizer, ITimeProvider time) {
            this._retriever = retriever;
            this._localizer = localizer;
            _time = time;
        }

        private double GetHistoricalVelocity(Oid teamOid, Duration window) {

            var query = new Query2(teamOid) { ConsiderDeleted = true };

            var now = _time.LocalNow;
            // DoneDate must be strictly later than this start, so work done exactly at the start
            // is excluded.
            var windowStart = now.AddDays(-window.Days);

            // The same expression string is used again to read the result, so the two copies must
            // stay identical.
            query.Select("Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';DoneDate>$WindowStart].Estimate.@Sum");

            query.FilterContext.Add("$WindowStart", windowStart.ToIsoDateString());

            var result = _retriever.Retrieve(query);
            // When the result has no sum, 0.0 is used.
            var sum = result.GetOnlyAsset().GetAttributeValueOrDefault("Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';DoneDate>$WindowStart].Estimate.@Sum", 0.0);

            return sum;
        }

        public string GetHistoricalVelocityText(Oid teamOid, Duration targetWindow) {

            var sampleWindow = targetWindow * SampleSize;

            var totalVelocity = GetHistoricalVelocity(teamOid, sampleWindow);

            var velocityPerTargetWindow = totalVelocity / SampleSize;

            return GetFormattedText(targetWindow, sampleWindow, velocityPerTargetWindow, "Details'Team'HistoricalVelocity'");

        }

        private string GetFormattedText(Duration targetWindow, Duration sampleWindow, double velocityPerWindow, string localizedTag) {

            // Example: a target window amount of 1 selects the "Single" entry, and any other
            // amount selects "Plural".
            string entryTag = localizedTag + (targetWindow.Amount == 1 ? "Single" : "Plural");

            // The number is written only when the amount is above 1. A 1-week target therefore
            // gives just the unit, while its 3-week sample gives "3 " plus the unit.
            string targetWindowPlural = (targetWindow.Amount > 1 ? targetWindow.Amount + " " : "")
                                        + _localizer.Resolve(targetWindow.LocalizationTag());

            string sampleWindowPlural = (sampleWindow.Amount > 1 ? sampleWindow.Amount + " " : "")
                                        + _localizer.Resolve(sampleWindow.LocalizationTag());

            // The entry text receives the velocity as {0}, the target window as {1} and the sample
            // window as {2}.
            string localized = string.Format(_localizer.Resolve(entryTag), velocityPerWindow, targetWindowPlural, sampleWindowPlural);

            return localized;
        }

        private double GetHistoricalSwag(Oid teamOid, Duration window) {
            var query = new Query2(teamOid) { ConsiderDeleted = true };

            var windowStart = _time.LocalNow.AddDays(-window.Days);

            query.Select("Workitems:Epic[EffectiveAssetState='Closed';Team=$Team;DoneDate>$WindowStart].Swag.@Sum");

            // Unlike the velocity query, this one also filters epics on the team value.
            query.FilterContext.Add("$Team", teamOid);
            // This filters on closed epics that were done within the sample window.
            query.FilterContext.Add("$WindowStart", windowStart.ToIsoDateString());

            var result = _retriever.Retrieve(query);

            var sum = result.GetOnlyAsset().GetAttributeValueOrDefault("Workitems:Epic[EffectiveAssetState='Closed';Team=$Team;DoneDate>$WindowStart].Swag.@Sum", 0.0);

            return sum;
        }

        public string GetHistoricalSwagText(Oid teamOid, Duration targetWindow) {

            var sampleWindow = targetWindow * SampleSize;

            // This variable holds the swag sum, not a velocity.
            var totalVelocity = GetHistoricalSwag(teamOid, sampleWindow);

            var swagVelocityPerTargetWindow = totalVelocity / SampleSize;

            return GetFormattedText(targetWindow, sampleWindow, swagVelocityPerTargetWindow, "Details'Team'HistoricalSwag'");
        }
    }
}
