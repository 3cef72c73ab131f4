/*
 * Counts the days of a span and how many of them have passed. Default gives zeros everywhere, and
 * Of gives counts from real dates, with times of day dropped first. RemainingDays is TotalDays
 * minus PastDays, so it turns negative once the past count exceeds the total.
 */
using System;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Util
{
	internal class TotalAndPastDays
	{
		public static TotalAndPastDays Of(DateTime begin, DateTime today, DateTime? end, bool showWeekends)
		{
			return new DatedTotalAndPastDays(begin, today, end, showWeekends);
		}

		public static readonly TotalAndPastDays Default = new TotalAndPastDays();

		protected TotalAndPastDays() {}

		public virtual int TotalDays { get { return 0; } }

		public virtual int PastDays { get { return 0; } }

		public int RemainingDays { get { return TotalDays - PastDays; } }

		private class DatedTotalAndPastDays : TotalAndPastDays
		{
			private DateTime Begin { get; }
			private DateTime Today { get; }
			private DateTime? End { get; }
			private bool ShowWeekends { get; }

			public DatedTotalAndPastDays(DateTime begin, DateTime today, DateTime? end, bool showWeekends) 
			{
				Begin = begin.Date;
				Today = today.Date;
				End = end.HasValue ? end.Value.Date : null;
				ShowWeekends = showWeekends;
			}

			/// <summary>
			/// Zero when there is no end or the end is not after the begin. Otherwise the exclusive
			/// helper counts calendar days, or business days when weekends are hidden.
			/// </summary>
			public override int TotalDays
			{
				get { return End != null && Begin < End.Value 
						? ShowWeekends ? Begin.DaysExclusive(End.Value) : Begin.BusinessDaysExclusive(End.Value) 
						: 0; 
				}
			}

			public override int PastDays
			{
				// Zero when today is before the begin; otherwise the count comes from the
				// inclusive helpers.
				get { return Begin <= Today 
					? ShowWeekends ? Begin.DaysInclusive(Today) :  Begin.BusinessDaysInclusive(Today) 
					: 0; 
				}
			}
		}
	}
}
