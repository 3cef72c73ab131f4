/*
 * Writes a base calendar definition as record 20. The line holds the name, then seven 1/0
 * working-day flags from Sunday to Saturday, joined by the file's separator. Each entry in Hours
 * is then written on its own line. By default the name is Calendar, and Monday to Friday are
 * working days.
 */
namespace ElviRa.Web.Util.MPX
{
	public class BaseCalendarDefinitionRecord: MPXRecord
	{
        private bool _sunday;
        private bool _monday;
        private bool _tuesday;
        private bool _wednesday;
        private bool _thursday;
        private bool _friday;
        private bool _saturday;
        private string _name;
        /// <summary>
        /// Render casts every element to BaseCalendarHoursRecord, so any other type added here
        /// throws InvalidCastException while writing.
        /// </summary>
        private System.Collections.ArrayList _hours;
        
        public string Name { get { return _name; } set { _name = value; } }
        public bool Sunday { get { return _sunday; } set { _sunday = value; } }
        public bool Monday { get { return _monday; } set { _monday = value; } }
        public bool Tuesday { get { return _tuesday; } set { _tuesday = value; } }
        public bool Wednesday { get { return _wednesday; } set { _wednesday = value; } }
        public bool Thursday { get { return _thursday; } set { _thursday = value; } }
        public bool Friday { get { return _friday; } set { _friday = value; } }
        public bool Saturday { get { return _saturday; } set { _saturday = value; } }
        public System.Collections.ArrayList Hours { get { return _hours; } }

		public BaseCalendarDefinitionRecord(MPXFile file): base(file)
		{
            _sunday    = false;
            _monday    = true;
            _tuesday   = true;
            _wednesday = true;
            _thursday  = true;
            _friday    = true;
            _saturday  = false;
            _name      = "Calendar";
			_hours     = new System.Collections.ArrayList();
		}

		public override int RecordNumber
		{
			get
			{
				return 20;
			}
		}

		public override void Render(System.IO.TextWriter writer)
		{
			// With the defaults and a comma separator this writes "20,Calendar,0,1,1,1,1,1,0".
			writer.Write(this.RecordNumber);  writer.Write(File.SeperatorChar);
            writer.Write(Name);      writer.Write(File.SeperatorChar);
            writer.Write(Sunday ? 1 : 0);    writer.Write(File.SeperatorChar);
            writer.Write(Monday ? 1 : 0);    writer.Write(File.SeperatorChar);
            writer.Write(Tuesday ? 1 : 0);   writer.Write(File.SeperatorChar);
            writer.Write(Wednesday ? 1 : 0); writer.Write(File.SeperatorChar);
            writer.Write(Thursday ? 1 : 0);  writer.Write(File.SeperatorChar);
            writer.Write(Friday ? 1 : 0);    writer.Write(File.SeperatorChar);
            // No separator follows the Saturday flag, so the line ends on the last flag.
            writer.Write(Saturday ? 1 : 0);
            writer.WriteLine(string.Empty);
            // Hours lines come directly after the definition line, in list order.
            foreach (BaseCalendarHoursRecord br in this.Hours)
                br.Render(writer);
		}
	}
}
