/*
 * Converts between DateTime values and integer keys of the form year*10000 + month*100 + day, and
 * derives calendar groupings by integer arithmetic on that key.
 */
using System;

namespace ElviRa.Morpheus.Utility
{
	/// <summary>
	/// Integer date with some date parts (year, month, day) being decimal digits of the integer.
	/// </summary>
	public struct DateKey
	{
		private int _key;

		public DateKey(DateTime date)
		{
			_key = date.Year * 10000 + date.Month * 100 + date.Day;
		}

		public static implicit operator DateKey(DateTime date)
		{
			return new DateKey(date);
		}

		public static implicit operator DateTime(DateKey datekey)
		{
			try
			{
				return new DateTime(datekey.Year, datekey.Month, datekey.Day);
			}
			catch (ArgumentOutOfRangeException e)
			{
				// The key's text is added so that a bad part, such as month 13, shows in the
				// message.
				throw new ArgumentOutOfRangeException("Invalid DateKey: " + datekey, e);
			}
		}

		public DateKey(int key)
		{
			_key = key;
		}

		public static implicit operator DateKey(int key)
		{
			return new DateKey(key);
		}

		public static implicit operator int(DateKey datekey)
		{
			return datekey._key;
		}

		public override string ToString()
		{
			return _key.ToString();
		}

		public int Year { get { return _key / 10000; } }
		public int MonthDay { get { return _key % 10000; } }
		public int Month { get { return MonthDay / 100; } }
		public int Day { get { return _key % 100; } }
		/// <summary>
		/// A MonthDay of 615 gives Semester 1 + 515/600 = 1 and Quarter 1 + 515/300 = 2; a MonthDay
		/// of 701 gives 2 and 3.
		/// </summary>
		public int Semester { get { return 1 + (MonthDay - 100) / 600; } }
		public int Quarter { get { return 1 + (MonthDay - 100) / 300; } }
		public int YearMonth { get { return _key / 100; } }
		/// <summary>
		/// Year times 10 plus quarter, and year times 100 plus semester, so the integer order of
		/// these keys follows the calendar.
		/// </summary>
		public int YearQuarter { get { return Year * 10 + Quarter; } }
		public int YearSemester { get { return Year * 100 + Semester; } }
	}
}
