/*
 * Writes the working hours of one weekday as record 25: a day number, then up to three start/end
 * time pairs. DateTime.MaxValue marks an unused time, and a pair is written only when both its
 * times are set. By default the first two pairs are in use and the third is not.
 */
using System;
using System.IO;

namespace ElviRa.Web.Util.MPX
{
	public class BaseCalendarHoursRecord: MPXRecord
	{
        private DateTime _start1;
        private DateTime _start2;
        private DateTime _start3;
        private DateTime _end1;
        private DateTime _end2;
        private DateTime _end3;
        private DayOfWeek _day;
        
        public DateTime Start1 { get { return _start1; } set { _start1 = value; } }
        public DateTime Start2 { get { return _start2; } set { _start2 = value; } }
        public DateTime Start3 { get { return _start3; } set { _start3 = value; } }
        public DateTime End1 { get { return _end1; } set { _end1 = value; } }
        public DateTime End2 { get { return _end2; } set { _end2 = value; } }
        public DateTime End3 { get { return _end3; } set { _end3 = value; } }
        public DayOfWeek Day { get { return _day; } set { _day = value; } }
        
		public BaseCalendarHoursRecord(MPXFile file): base(file)
		{
            // DateTime ticks are 100 ns, so 288000000000 is 28,800 s, which is 8:00. The defaults
            // give 8:00 to 12:00 and 13:00 to 17:00 on day one of year 1. Day is not set here and
            // keeps its default, Sunday.
            Start1 = new DateTime(288000000000L);
            End1   = new DateTime(432000000000L);
            Start2 = new DateTime(468000000000L);
            End2   = new DateTime(612000000000L);
            Start3 = DateTime.MaxValue;
            End3   = DateTime.MaxValue;
		}

		public override int RecordNumber
		{
			get
			{
				return 25;
			}
		}

        public override void Render(System.IO.TextWriter writer)
        {
            writer.Write(this.RecordNumber); writer.Write(File.SeperatorChar);
            // No separator follows the day number; each written pair adds its own leading
            // separator, so unused pairs leave no empty fields.
            writer.Write(this.GetDayNumber());      
            if (Start1 != DateTime.MaxValue && End1 != DateTime.MaxValue)
            {
                writer.Write(File.SeperatorChar);
                // ToShortTimeString uses the current culture, so the same time can come out as
                // "08:00" or "8:00 AM".
                writer.Write(Start1.ToShortTimeString()); writer.Write(File.SeperatorChar);
                writer.Write(End1.ToShortTimeString());
            }
            if (Start2 != DateTime.MaxValue && End2 != DateTime.MaxValue)
            {
                writer.Write(File.SeperatorChar);
                writer.Write(Start2.ToShortTimeString()); writer.Write(File.SeperatorChar);
                writer.Write(End2.ToShortTimeString());
            }
            if (Start3 != DateTime.MaxValue && End3 != DateTime.MaxValue)
            {
                writer.Write(File.SeperatorChar);
                writer.Write(Start3.ToShortTimeString()); writer.Write(File.SeperatorChar);
                writer.Write(End3.ToShortTimeString());
            }
            writer.WriteLine(string.Empty);
        }

        /// <summary>
        /// Maps Sunday through Saturday to 1 through 7, one more than DayOfWeek's own values. Only
        /// values outside the enum get 0. With the defaults and en-US, the hours line reads
        /// "25,1,8:00 AM,12:00 PM,1:00 PM,5:00 PM".
        /// </summary>
        private int GetDayNumber()
        {
            switch (Day)
            {
                case DayOfWeek.Sunday: return 1;
                case DayOfWeek.Monday: return 2;
                case DayOfWeek.Tuesday: return 3;
                case DayOfWeek.Wednesday: return 4;
                case DayOfWeek.Thursday: return 5;
                case DayOfWeek.Friday: return 6;
                case DayOfWeek.Saturday: return 7;
                default: return 0;
            }
        }
    }
}
