/*
 * Holds an amount and a calendar unit, and is parsed from and printed as "amount unit" text with
 * invariant digits. Days and AddTo turn it into a length or a date for the units they know and
 * throw for the rest. As converts between day-based units through Days. Equality and hashing
 * compare only the amount and the unit.
 */
using System;
using System.Globalization;

namespace ElviRa
{
	/// <summary>
	/// An amount of a calendar unit, such as "2 Weeks" or "1 Day". This text form is how the value
	/// is stored and parsed; the unit name is read without regard to case, singular or plural.
	/// </summary>
	public sealed class Duration : IEquatable<Duration>
	{
		/// <summary>
		/// Aliases such as Hours, Daily and Iterations share their main name's value, so switches
		/// and parsing only ever see the main values; Allowed leaves out Point.
		/// </summary>
		[Flags]
		public enum Unit
		{
			None = 0,
			Minute = 1,
			Hour = 2,
			Hours = Hour,
			Point = 4,
			Day = 8,
			Days = Day,
			Daily = Day,
			Weeks = 16,
			Weekly = Weeks,
			Months = 32,
			Monthly = Months,
			Years = 64,
			Sprints = 128,
			Iterations = Sprints,
			Allowed = Minute | Hour | Day | Weeks | Months | Years | Sprints,
		}

		private readonly int _amount;
		private readonly Unit _units;

		public Duration() : this(0, Unit.Days) { }

		public Duration(int days) : this(days, Unit.Days) { }

		/// <summary>
		/// Only the span's whole days are kept, so a span of 36 hours becomes "1 Day".
		/// </summary>
		public Duration(TimeSpan span) : this(span.Days, Unit.Days) { }

		public Duration(string text)
		{
			Duration parsed = Parse(text);
			_amount = parsed._amount;
			_units = parsed._units;
		}

		public Duration(int amount, Unit units)
		{
			_amount = amount;
			_units = units;
		}

		public int Amount { get { return _amount; } }

		public Unit Units { get { return _units; } }

		/// <summary>
		/// Length in days; a month counts 30 days and a year 365. Other units have no length in days.
		/// </summary>
		public int Days
		{
			get
			{
				switch (_units)
				{
					case Unit.Days: return _amount;
					case Unit.Weeks: return _amount * 7;
					case Unit.Months: return _amount * 30;
					case Unit.Years: return _amount * 365;
					// Minute, Hour, Point, Sprints and combined flags end up here.
					default: throw new InvalidOperationException("Duration in " + _units + " has no length in days");
				}
			}
		}

		/// <summary>
		/// Integer division drops a partial week: 10 Days gives 1.
		/// </summary>
		public int Weeks { get { return Days / 7; } }

		public DateTime AddTo(DateTime date)
		{
			switch (_units)
			{
				case Unit.Minute: return date.AddMinutes(_amount);
				case Unit.Hour: return date.AddHours(_amount);
				case Unit.Days: return date.AddDays(_amount);
				case Unit.Weeks: return date.AddDays(_amount * 7);
				// AddMonths steps calendar months, so a month's 31st day moves to the last day of
				// a shorter next month, unlike the 30 days that Days counts.
				case Unit.Months: return date.AddMonths(_amount);
				case Unit.Years: return date.AddYears(_amount);
				default: throw new InvalidOperationException("Cannot add a duration in " + _units + " to a date");
			}
		}

		/// <summary>
		/// The same length in another day-based unit, rounded up.
		/// </summary>
		public Duration As(Unit units)
		{
			if (units == _units)
				return this;
			// Both lengths go through Days, so either unit outside Days, Weeks, Months and Years
			// throws; 10 Days as Weeks is ceil(10/7) = 2 Weeks.
			int days = Days;
			int per = new Duration(1, units).Days;
			return new Duration((int)Math.Ceiling((double)days / per), units);
		}

		/// <summary>
		/// The arguments come in the order days, months, weeks, so callers must not swap the last
		/// two.
		/// </summary>
		public T Match<T>(Func<Duration, T> days, Func<Duration, T> months, Func<Duration, T> weeks, Func<Duration, T> other)
		{
			switch (_units)
			{
				case Unit.Days: return days(this);
				case Unit.Months: return months(this);
				case Unit.Weeks: return weeks(this);
				default: return other(this);
			}
		}

		public static Duration operator *(Duration duration, int factor)
		{
			return new Duration(duration._amount * factor, duration._units);
		}

		public static Duration Parse(string text)
		{
			Duration duration;
			if (!TryParse(text, out duration))
				throw new FormatException("Invalid Duration: " + text);
			return duration;
		}

		public static bool TryParse(string text, out Duration duration)
		{
			duration = null;
			if (text == null)
				return false;
			// There must be exactly two space-separated parts: "2 Weeks" parses, but "2Weeks" and
			// "2 work weeks" do not.
			string[] parts = text.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int amount;
			// Only a leading sign is allowed: "-3 Days" parses, but "1,000 Days" and "1.5 Days" do
			// not.
			if (parts.Length != 2 || !int.TryParse(parts[0], NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out amount))
				return false;
			Unit units;
			if (!TryParseUnit(parts[1], out units))
				return false;
			duration = new Duration(amount, units);
			return true;
		}

		private static bool TryParseUnit(string name, out Unit units)
		{
			// Only main names are tried, so aliases such as Daily or Iterations never parse;
			// "week" and "WEEKS" both give Weeks.
			foreach (Unit unit in new[] { Unit.Minute, Unit.Hour, Unit.Point, Unit.Days, Unit.Weeks, Unit.Months, Unit.Years, Unit.Sprints })
			{
				string plural = UnitName(unit);
				// TrimEnd strips every trailing 's', which gives the singular for each plural
				// listed.
				string singular = plural.TrimEnd('s');
				if (string.Equals(name, plural, StringComparison.OrdinalIgnoreCase) || string.Equals(name, singular, StringComparison.OrdinalIgnoreCase))
				{
					units = unit;
					return true;
				}
			}
			units = Unit.None;
			return false;
		}

		private static string UnitName(Unit unit)
		{
			switch (unit)
			{
				case Unit.Minute: return "Minutes";
				case Unit.Hour: return "Hours";
				case Unit.Point: return "Points";
				case Unit.Days: return "Days";
				case Unit.Weeks: return "Weeks";
				case Unit.Months: return "Months";
				case Unit.Years: return "Years";
				case Unit.Sprints: return "Sprints";
				default: return unit.ToString();
			}
		}

		/// <summary>
		/// "1 Day", "2 Weeks": singular for an amount of one.
		/// </summary>
		public override string ToString()
		{
			string name = UnitName(_units);
			// Only an amount of exactly 1 is singular, so "0 Days" and "-1 Days" stay plural.
			return _amount.ToString(CultureInfo.InvariantCulture) + " " + (_amount == 1 ? name.TrimEnd('s') : name);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as Duration);
		}

		public bool Equals(Duration other)
		{
			return other != null && other._amount == _amount && other._units == _units;
		}

		public override int GetHashCode()
		{
			return _amount * 397 ^ (int)_units;
		}
	}
}
