/*
 * Writes project default settings as record 11. The line holds the duration unit, duration type
 * and work unit as enum integers, then hours per day and hours per week. Defaults are days, not
 * fixed, hours, 8 and 40.
 */
using System;
using System.IO;

namespace ElviRa.Web.Util.MPX
{
	public class DefaultSettingsRecord: MPXRecord
	{
		private DurationUnit _durationunit;
		private DurationType _durationtype;
		private DurationUnit _workunit;
		private double       _hoursperday;
		private double       _hoursperweek;
	
		public DurationUnit DurationUnit { get { return _durationunit; } set { _durationunit = value; } }
		public DurationType DurationType { get { return _durationtype; } set { _durationtype = value; } }
		public DurationUnit WorkUnit { get { return _workunit; } set { _workunit = value; } }
		public double HoursPerDay { get { return _hoursperday; } set { _hoursperday = value; } }
		public double HoursPerWeek { get { return _hoursperweek; } set { _hoursperweek = value; } }
	
		public DefaultSettingsRecord(MPXFile file): base(file)
		{
			_durationunit = DurationUnit.Days;
			_durationtype = DurationType.NotFixed;
			_workunit = DurationUnit.Hours;
			_hoursperday = 8.0;
			_hoursperweek = 40.0;
		}

		public override int RecordNumber
		{
			get
			{
				return 11;
			}
		}

		public override void Render(TextWriter writer)
		{
			writer.Write(this.RecordNumber);  writer.Write(File.SeperatorChar);
			// Each enum is written as its underlying integer, so the output follows the enum
			// member values.
			writer.Write(Convert.ToInt32(this.DurationUnit));   writer.Write(File.SeperatorChar);
			writer.Write(Convert.ToInt32(this.DurationType));   writer.Write(File.SeperatorChar);
			writer.Write(Convert.ToInt32(this.WorkUnit));   writer.Write(File.SeperatorChar);
			// Doubles use the writer's format provider, so 8.5 may come out as "8,5" in a culture
			// with a comma decimal mark.
			writer.Write(this.HoursPerDay);      writer.Write(File.SeperatorChar);
			// A separator also follows HoursPerWeek, so this line ends with an empty trailing
			// field.
			writer.Write(this.HoursPerWeek);     writer.Write(File.SeperatorChar);
			writer.WriteLine();
		}
	}
}
