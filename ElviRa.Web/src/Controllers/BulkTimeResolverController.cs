/*
 * Turns a batch of time strings into display-ready JSON. Each distinct string is parsed by
 * DB.DateTime, converted to local time by the time provider, and paired with the provider's
 * current local time in a ResolvedTime. Its properties give formatted text and elapsed amounts.
 * The resulting dictionary is keyed by the original string as sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace ElviRa.Web.Controllers
{
    public class BulkTimeResolverController : Controller
    {
        private readonly ITimeProvider _time;

        public BulkTimeResolverController(ITimeProvider time)
        {
            _time = time;
        }

        private ResolvedTime Resolve(string time)
        {
            // The parsed value is shifted to local time before any formatting or subtraction, so
            // all ResolvedTime properties are in the same local clock as LocalNow.
            var resolvedDateTime = _time.ToLocal(new DB.DateTime(time).ToDateTime());
            // LocalNow is read once per distinct string, so entries resolved in one request can
            // carry slightly different "now" values.
            var now = _time.LocalNow;
            return new ResolvedTime(resolvedDateTime, now);
        }

        public JsonResult Resolve(IEnumerable<string> times)
        {
            // Distinct keeps ToDictionary from throwing when the client sends the same string more
            // than once.
            var resolved = times
                .Distinct()
                .ToDictionary(t => t, Resolve);
            return Json(resolved);
        }

        private class ResolvedTime
        {
            private readonly DateTime _dt;
            private readonly DateTime _now;

            public ResolvedTime(DateTime dt, DateTime now)
            {
                _dt = dt;
                _now = now;
            }

            /// <summary>
            /// Uses standard .NET format strings under the current culture: "f" is full date with
            /// short time, "dddd" the full day name, "d" the short date, "t" the short time.
            /// </summary>
            public string SpecificTime
            {
                get { return _dt.ToString("f"); }
            }

            public string DayOfWeek
            {
                get { return _dt.ToString("dddd"); }
            }

            public string Date
            {
                get { return _dt.ToString("d"); }
            }

            public string Time
            {
                get { return _dt.ToString("t"); }
            }

            public double DaysAgo
            {
                // Measures from today's midnight, not the current moment, then rounds up. For
                // example, at 15:00 today a time of 20:00 yesterday gives 4 hours, about 0.17
                // days, which rounds up to 1. A time later than today's midnight gives a negative
                // difference that rounds up toward zero.
                get { return Math.Ceiling((_now.Date - _dt).TotalDays); }
            }

            public double MillisecondsAgo
            {
                // Measures against the full current moment, so a time in the future gives a
                // negative count.
                get { return Math.Ceiling((_now - _dt).TotalMilliseconds); }
            }
        }
    }
}
