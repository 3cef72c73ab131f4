/*
 * Writes one resource assignment as record 75: the ID, units, work, planned work and actual work,
 * then empty trailing fields. The numeric setters replace negative values with 0. Render throws
 * when ID is an empty string.
 */
using System;
using System.IO;

namespace ElviRa.Web.Util.MPX
{
	public class ResourceAssignmentRecord: MPXRecord
	{
        private string _id;
        private double _units;
        private double _work;
        private double _plannedwork;
        private double _actualwork;

        public string ID { get { return _id; } set { _id = value; } }
        /// <summary>
        /// Setting -2 stores 0. NaN is stored as is, because NaN &lt; 0 is false.
        /// </summary>
        public double Units { get { return _units; } set { _units = value < 0 ? 0 : value; } }
        public double Work { get { return _work; } set { _work = value < 0 ? 0 : value; } }
        public double PlannedWork { get { return _plannedwork; } set { _plannedwork = value < 0 ? 0 : value; } }
        public double ActualWork { get { return _actualwork; } set { _actualwork = value < 0 ? 0 : value; } }

		public ResourceAssignmentRecord(MPXFile file): base(file)
		{
            _id = String.Empty;
            _units = 1.0;
            _work = 0.0;
            _plannedwork = 0.0;
            _actualwork = 0.0;
		}

		public override int RecordNumber
		{
			get
			{
				return 75;
			}
		}

        public override void Render(TextWriter writer)
        {
            // Only an exact empty string is rejected; a null ID passes and writes nothing in that
            // field.
            if (ID == String.Empty)
                throw new Exception("Must supply an ID when using a Resource Assignemnt Record.");

            writer.Write(RecordNumber); writer.Write(File.SeperatorChar);
            writer.Write(ID);           writer.Write(File.SeperatorChar);
            writer.Write(Units);        writer.Write(File.SeperatorChar);
            writer.Write(Work);         writer.Write(File.SeperatorChar);
            writer.Write(PlannedWork);  writer.Write(File.SeperatorChar);
            writer.Write(ActualWork);   writer.Write(File.SeperatorChar);
            // With the separator written after ActualWork, four separators follow it. With ID 5
            // and the defaults: "75,5,1,0,0,0,,,,".
            writer.Write(File.SeperatorChar);writer.Write(File.SeperatorChar);writer.Write(File.SeperatorChar);
            writer.WriteLine();
        }
    }
}
