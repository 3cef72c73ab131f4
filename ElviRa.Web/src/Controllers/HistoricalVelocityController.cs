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
            // Only month and week durations of a non-zero amount are taken as the window. Day and
            // other durations, and a string that doesn't parse, fall back to the default window.
            var window = SafeParse(period,
                v => new Duration(v).Match<Duration>(
                    d => null,
                    m => m,
                    w => w,
                    x => null),
                HistoricalVelocityColumn.DefaultWindow);

            var avgText = _teamService.GetHistoricalVelocityText(
                assetOid,
                window == null || window.Amount == 0 ? HistoricalVelocityColumn.DefaultWindow : window);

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
