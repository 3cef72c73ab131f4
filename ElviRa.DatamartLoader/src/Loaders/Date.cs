/*
 * Generates the calendar dimension. Dates yields one DateRecord for every day of the years 2000
 * through 2030, and GetData streams those records through a data reader. Each record computes its
 * columns on demand from its DateTime and a DateKey built from it. OnLoaded then adds a single
 * extra row whose only value is key -1. The table is excluded from ad hoc use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class Date : TableLoaderBase
		{
			public Date(DatamartConnection loadToConnection) : base(loadToConnection)
			{
				ExcludeFromAdHoc();
			}

			public class DateRecord
			{
				private readonly DateKey _datekey;

				public DateRecord(DateTime date)
				{
					_datekey = new DateKey(date);
					Date = date;
				}

				/// <summary>
				/// Returns the DateKey through its implicit conversion to int.
				/// </summary>
				public int DateKey { get { return _datekey; } }
				public DateTime Date { get; private set; }

				public int YearNumber { get { return _datekey.Year; } }
				public string YearName { get { return _datekey.Year.ToString(); } }

				public int SemesterNumber { get { return _datekey.YearSemester; } }
				/// <summary>
				/// The semester name is H followed by the semester number, for example H2.
				/// SemesterYearName appends a space and the year, giving H2 2015.
				/// </summary>
				public string SemesterName { get { return "H" + _datekey.Semester; } }
				public string SemesterYearName { get { return SemesterName + " " + YearName; } }

				public int QuarterNumber { get { return _datekey.YearQuarter; } }
				public string QuarterName { get { return "Q" + _datekey.Quarter; } }
				public string QuarterYearName { get { return QuarterName + " " + YearName; } }

				public int MonthNumber { get { return _datekey.YearMonth; } }
				/// <summary>
				/// Month and weekday names use the current culture because no format provider is
				/// passed. Under a non-English culture these strings change, and they still have to
				/// fit the VarChar widths declared in Schema.
				/// </summary>
				public string MonthFullName { get { return Date.ToString("MMMM"); } }
				public string MonthShortName { get { return Date.ToString("MMM"); } }
				public string MonthYearName { get { return Date.ToString("MMMM yyyy"); } }
				public string MonthShortYearName { get { return Date.ToString("MMM yyyy"); } }

				public int DayNumber { get { return _datekey.Day; } }
				public string DayName { get { return _datekey.Day.ToString("00"); } }

				public string DateDisplayDate { get { return Date.ToString("MMMM d, yyyy"); } }
				/// <summary>
				/// In .NET formats, '/' is the culture's date separator, so this short display can
				/// differ between cultures.
				/// </summary>
				public string DisplayDateShort { get { return Date.ToString("MM/dd/yyyy"); } }

				/// <summary>
				/// DayOfWeek counts Sunday as 0, so adding 1 gives Sunday 1 through Saturday 7.
				/// </summary>
				public int WeekDayNumber { get { return (int)Date.DayOfWeek + 1; } }
				public string WeekDayName { get { return Date.ToString("dddd"); } }
				public string WeekendFlag
				{
					get
					{
						return Date.DayOfWeek == DayOfWeek.Saturday || Date.DayOfWeek == DayOfWeek.Sunday ? "Y" : "N";
					}
				}

				/// <summary>
				/// DaysInMonth accounts for leap years: it gives 29 for February 2000 and 28 for
				/// February 2001.
				/// </summary>
				public int DaysInMonth { get { return DateTime.DaysInMonth(Date.Year, Date.Month); } }
			}

			public override TableSchema DesiredSchema { get { return Schema; } }

			protected override IDataReader GetData()
			{
				return Dates().AsDataReader();
			}

			/// <summary>
			/// Every column except the key is nullable. This matters for the -1 row that OnLoaded
			/// inserts with only DateKey set.
			/// </summary>
			private static readonly TableSchema Schema = new TableSchema
			                                             {
			                                                 new PKColumn("DateKey", SqlDbType.Int)
			                                                 	{
			                                                 		Description = "Key"
			                                                 	},
			                                                 new NullableColumn("Date", SqlDbType.DateTime),

			                                                 new NullableColumn("YearNumber", SqlDbType.Int),
			                                                 new NullableColumn("YearName", SqlDbType.VarChar, 10),

			                                                 new NullableColumn("SemesterNumber", SqlDbType.Int),
			                                                 new NullableColumn("SemesterName", SqlDbType.VarChar, 2),
			                                                 new NullableColumn("SemesterYearName", SqlDbType.VarChar, 10),

			                                                 new NullableColumn("QuarterNumber", SqlDbType.Int),
			                                                 new NullableColumn("QuarterName", SqlDbType.VarChar, 10),
			                                                 new NullableColumn("QuarterYearName", SqlDbType.VarChar, 10),

			                                                 new NullableColumn("MonthNumber", SqlDbType.Int),
			                                                 new NullableColumn("MonthFullName", SqlDbType.VarChar, 20),
			                                                 new NullableColumn("MonthShortName", SqlDbType.VarChar, 10),
			                                                 new NullableColumn("MonthYearName", SqlDbType.VarChar, 20),
			                                                 new NullableColumn("MonthShortYearName", SqlDbType.VarChar, 20),

			                                                 new NullableColumn("DayNumber", SqlDbType.Int),
			                                                 new NullableColumn("DayName", SqlDbType.VarChar, 2),

			                                                 new NullableColumn("DateDisplayDate", SqlDbType.VarChar, 20),
			                                                 new NullableColumn("DisplayDateShort", SqlDbType.VarChar, 20),

			                                                 new NullableColumn("WeekDayNumber", SqlDbType.Int),
			                                                 new NullableColumn("WeekDayName", SqlDbType.VarChar, 20),
			                                                 new NullableColumn("WeekendFlag", SqlDbType.VarChar, 1),
			                                                 new NullableColumn("DaysInMonth", SqlDbType.Int)
			                                             };

			protected override void OnLoaded()
			{
				// Only DateKey gets a value. Every other column of this row is left out.
				InsertRecord(new { DateKey = -1 }.Properties());
			}

			private IEnumerable<DateRecord> Dates()
			{
				// The start is inclusive and the end exclusive, so the last row is the last day of
				// 2030. To widen the range, change these two bounds.
				var date = new DateTime(2000, 1, 1);
				var endDate = new DateTime(2031, 1, 1);

				while (date < endDate)
				{
					yield return new DateRecord(date);
					// AddDays returns a new DateTime and leaves date unchanged, so without this
					// reassignment the loop would never end.
					date = date.AddDays(1);
				}
			}
		}
	}
}
