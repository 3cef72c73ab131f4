/*
 * Writes the project header as record 30: the project name, the calendar name and the start date,
 * with fixed empty fields around them. Defaults are the construction time, ElviRa and Standard.
 */
using System;
using System.IO;

namespace ElviRa.Web.Util.MPX
{
	public class ProjectHeaderRecord: MPXRecord
	{
		private DateTime _startdate;
        private string _projectname;
        private string _calendar;
        
        public string ProjectName { get { return _projectname; } set { _projectname = value; } }
        public DateTime StartDate { get { return _startdate; } set { _startdate = value; } }
        public string Calendar { get { return _calendar; } set { _calendar = value; } }
		
		public ProjectHeaderRecord(MPXFile file): base(file)
		{
			_startdate = DateTime.Now;
            _projectname = "ElviRa";
            _calendar = "Standard";
		}

		public override int RecordNumber
		{
			get
			{
				return 30;
			}
		}
		
		public override void Render(System.IO.TextWriter writer)
		{
			writer.Write(this.RecordNumber); writer.Write(File.SeperatorChar);
			writer.Write(this.ProjectName);  writer.Write(File.SeperatorChar);
            // Two extra separators leave two empty fields, which makes Calendar the fourth field
            // after the record number.
            writer.Write(File.SeperatorChar); writer.Write(File.SeperatorChar); 
			writer.Write(this.Calendar);     writer.Write(File.SeperatorChar);
			// The date is formatted with the file's DateTimeFormat, not the culture default.
			writer.Write(this.StartDate.ToString(File.DateTimeFormat)); writer.Write(File.SeperatorChar);
			// One more empty field and a literal 0 end the line. With the defaults and a comma
			// separator: "30,ElviRa,,,Standard,<date>,,0".
			writer.Write(File.SeperatorChar); writer.Write("0"); writer.WriteLine();
		}	
	}
}
