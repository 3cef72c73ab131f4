/*
 * Writes a task as record 70: each item's ToString output, passed through EscapeValue and joined
 * by the separator. The note, when set, goes on the following line, then each assignment in order.
 * A task, its note and its assignments therefore come out as one block.
 */
using System.IO;

namespace ElviRa.Web.Util.MPX
{
	public class TaskRecord: MPXRecord
	{
		private System.Collections.ArrayList _items;
        private TaskNoteRecord _note;
        private System.Collections.ArrayList _assignments;
        
        public System.Collections.ArrayList Items { get { return _items; } }
        public TaskNoteRecord Note { get { return _note; } set { _note = value; } }
        public System.Collections.ArrayList Assignments { get { return _assignments; } }
        
		public TaskRecord(MPXFile file): base(file)
		{
			_items = new System.Collections.ArrayList();
            _assignments = new System.Collections.ArrayList();
		}

		public override int RecordNumber
		{
			get
			{
				return 70;
			}
		}
   
        public override void Render(System.IO.TextWriter writer)
        {
            writer.Write(RecordNumber); writer.Write(File.SeperatorChar);
            for (int idx = 0; idx < _items.Count; idx++)
            {
                object o = _items[idx];
                string s = o.ToString();
                // Items are escaped, unlike in the resource and table definition records.
                s = this.EscapeValue(s);
                writer.Write(s);
                if (idx != _items.Count - 1)
                    writer.Write(File.SeperatorChar);
            }
            writer.WriteLine();

            if (Note != null)
                Note.Render(writer);

            // Each element is cast to IMPXRecord, so anything else in Assignments throws
            // InvalidCastException.
            foreach (IMPXRecord rec in this.Assignments)
            {
                rec.Render(writer);
            }
        }

    }
}
