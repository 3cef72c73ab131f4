/*
 * Writes the file's identification line: the literal MPX, the program name, the version and, when
 * CodePage is not null, the code page. The fields are joined by the file's separator. The version
 * and code page default to Helper.VersionMajorMinor and the localization code page.
 */
using System;
using System.IO;

namespace ElviRa.Web.Util.MPX
{
	public class CreationRecord: MPXRecord
	{
        private string _programname;
        private string _version;
        private string _codepage;

        public string ProgramName { get { return _programname; } set { _programname = value; } }
        public string Version { get { return _version; } set { _version = value; } }
        public string CodePage { get { return _codepage; } set { _codepage = value; } }
		
		public CreationRecord(MPXFile file): base(file)
		{
            _programname = "ElviRa MPX Utility";
            _version = Helper.VersionMajorMinor;
            _codepage = Global.Loc.CodePage.ToString();
		}

		/// <summary>
		/// The creation record has no record number; Render writes "MPX" in its place.
		/// </summary>
		public override int RecordNumber
		{
			get
			{
				return 0;
			}
		}

		public override void Render(TextWriter writer)
		{
			writer.Write("MPX");		writer.Write(File.SeperatorChar);
			writer.Write(this.ProgramName);  writer.Write(File.SeperatorChar);
			writer.Write(this.Version);      
            // Both the code page and its leading separator are left out when CodePage is null, so
            // the line then ends at the version.
            if (CodePage != null)
            {
                writer.Write(File.SeperatorChar);
                writer.Write(this.CodePage);
            }
            writer.WriteLine();
		}
	}
}
