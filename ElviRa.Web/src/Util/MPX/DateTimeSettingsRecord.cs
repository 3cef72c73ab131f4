/*
 * Writes date and time formatting settings as record 12. The line holds the date order and time
 * format as enum integers, then the default time, the date and time separators, and the morning
 * and evening texts. Defaults are year-month-day, military time, 0, '-', ':', AM and PM.
 */
using System;
using System.IO;

namespace ElviRa.Web.Util.MPX
{
	public class DateTimeSettingsRecord: MPXRecord
	{
		private DateOrder _dateorder;
        private TimeFormat _timeformat;
		private double _defaulttime;
        /// <summary>
        /// These separators are single characters written inside the fields and are separate from
        /// the file's field separator.
        /// </summary>
        private char _dateseperator;
        private char _timeseperator;
        private string _morningtext;
        private string _eveningtext;

        public DateOrder DateOrder { get { return _dateorder; } set { _dateorder = value; } }
        public TimeFormat TimeFormat { get { return _timeformat; } set { _timeformat = value; } }
        public double DefaultTime { get { return _defaulttime; } set { _defaulttime = value; } }
        public char DateSeperator { get { return _dateseperator; } set { _dateseperator = value; } }
        public char TimeSeperator { get { return _timeseperator; } set { _timeseperator = value; } }
        public string MorningText { get { return _morningtext; } set { _morningtext = value; } }
        public string EveningText { get { return _eveningtext; } set { _eveningtext = value; } }

		public DateTimeSettingsRecord(MPXFile file): base(file)
		{
            _dateorder	= DateOrder.YearMonthDay;
            _timeformat	= TimeFormat.MilitaryTime;
            _defaulttime  = 0.0;
            _dateseperator = '-';
            _timeseperator = ':';
            _morningtext = "AM";
            _eveningtext = "PM";
		}

		public override int RecordNumber
		{
			get
			{
				return 12;
			}
		}

		public override void Render(TextWriter writer)
		{
            writer.Write(this.RecordNumber);   writer.Write(File.SeperatorChar);
			// Convert.ToInt32 writes each enum's underlying value, so renumbering DateOrder or
			// TimeFormat members changes the file contents.
			writer.Write(Convert.ToInt32(this.DateOrder));    writer.Write(File.SeperatorChar);
            writer.Write(Convert.ToInt32(this.TimeFormat));   writer.Write(File.SeperatorChar);
			// The double goes through the writer's format provider, so the default 0.0 is written
			// as "0".
			writer.Write(this.DefaultTime);   writer.Write(File.SeperatorChar);
			writer.Write(this.DateSeperator); writer.Write(File.SeperatorChar);
            writer.Write(this.TimeSeperator); writer.Write(File.SeperatorChar);
            writer.Write(this.MorningText);   writer.Write(File.SeperatorChar);
            // No separator follows EveningText.
            writer.Write(this.EveningText);
            writer.WriteLine();
		}
	}
}
