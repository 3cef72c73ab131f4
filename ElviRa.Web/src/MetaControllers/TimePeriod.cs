/*
 * Span of time whose start, end and duration agree; each constructor derives the one value it is
 * not given.
 */
using System;

namespace ElviRa.Web.MetaControllers
{
    public class TimePeriod
    {
        public TimePeriod(DateTime startDate, DateTime endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
            // An end before the start gives a negative TimeSpan.
            Duration = new Duration(EndDate - StartDate);
        }

        public TimePeriod(DateTime startDate, Duration duration)
        {
            StartDate = startDate;
            Duration = duration;
            // The end is whatever the duration's AddTo produces from the start.
            EndDate = Duration.AddTo(StartDate);
        }

        public DateTime StartDate { get; protected set; }

        public Duration Duration { get; protected set; }

        public DateTime EndDate { get; protected set; }
    }
}
