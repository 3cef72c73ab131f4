using System;
using System.Web.Mvc;
using ElviRa.Meta;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    public class HistoricalVelocityController : IceNineController
    {
        private readonly IMetaModel _meta;
        private readonly ITeamService _teamService;

        public HistoricalVelocityController(ITeamService teamService, IMetaModel meta)
        {
            _teamService = teamService;
            _meta = meta;
        }

        /// <summary>
        /// Returns the team's average velocity text over a window given as a duration string, such
        /// as months or weeks.
        /// </summary>
        public ActionResult Refresh(string oid, string period)
        {
            var assetOid = Oid.FromToken(oid, _meta);
            // Only month and week durations pick an interval. Day and other durations become None,
            // and a string that doesn't parse falls back to the default period.
            var interval = SafeParse(period,
                v => new Duration(v).Match<HistoricalVelocityColumn.Period>(
                    d => HistoricalVelocityColumn.Period.None,
                    m => HistoricalVelocityColumn.Period.Months,
                    w => HistoricalVelocityColumn.Period.Weeks,
                    x => HistoricalVelocityColumn.Period.None),
                HistoricalVelocityColumn.DefaultPeriod);

            // Reads the count from the same string, for example 3 for a three-month duration. Day,
            // other and unparsable input give 0 or the default.
            var amount = SafeParse(period,
                v => new Duration(v).Match<int>(
                    d => 0,
                    m => m.Amount,
                    w => w.Amount,
                    x => 0), 
                HistoricalVelocityColumn.DefaultWindow);

            var avgText = _teamService.GetHistoricalVelocityText(
                assetOid,
                new HistoricalVelocityParameters
                {
                    Interval = interval,
                    Window = amount == 0 ? HistoricalVelocityColumn.DefaultWindow : amount
                });

            return Json(avgText, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Swallows every exception from parse and returns the default, so a bad period value never
        /// fails the request.
        /// </summary>
        private static T SafeParse<T>(string value, Func<string, T> parse, T defaultValue)
        {
            try
            {
                return parse(value);
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
