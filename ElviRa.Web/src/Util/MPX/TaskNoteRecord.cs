/*
 * Writes a task's note as record 71. The text is passed through the base record's EscapeValue and
 * written after the number and separator, ending with a newline.
 */
using System.IO;

namespace ElviRa.Web.Util.MPX
{
	public class TaskNoteRecord: MPXRecord
	{
        private string _text;
        public string Text { get { return _text; } set { _text = value; } }

		public TaskNoteRecord(MPXFile file): base(file)
		{
		}

		public override int RecordNumber
		{
			get
			{
				return 71;
			}
		}

        public override void Render(TextWriter writer)
        {
            writer.Write(RecordNumber);
            writer.Write(File.SeperatorChar);
            string s = EscapeValue(Text);
            writer.Write(s);
            writer.WriteLine();
        }
    }
}
