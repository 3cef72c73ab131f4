/*
 * Keeps an ordered list of codes and writes them as record 61, joined by the separator. FindItem
 * returns the first index equal to a given int, or -1.
 */
using System.IO;

namespace ElviRa.Web.Util.MPX
{
	public class NumericTaskTableDefinitionRecord: MPXRecord
	{
        private System.Collections.ArrayList _items;
        public System.Collections.ArrayList Items { get { return this._items; } }

		public NumericTaskTableDefinitionRecord(MPXFile file): base(file)
		{
			_items = new System.Collections.ArrayList();
		}

		public int FindItem(int i)
		{
			for(int idx = 0; idx < _items.Count; idx++ )
			{
				// Unboxing cast: a non-int item throws InvalidCastException here, even though
				// Render accepts it.
				int itm = (int)_items[idx];
				if(itm == i)
					return idx;
			}
			return -1;
		}

		public override int RecordNumber
		{
			get
			{
				return 61;
			}
		}
        public override void Render(System.IO.TextWriter writer)
        {
            writer.Write(this.RecordNumber);
            writer.Write(File.SeperatorChar);
            for (int idx = 0; idx < this._items.Count; idx++)
            {
                // Render writes any item through ToString. Items 1, 2 and 3 with a comma separator
                // give "61,1,2,3".
                object o = this._items[idx];
                writer.Write(o.ToString());
                if (idx != _items.Count - 1)
                    writer.Write(File.SeperatorChar);

            }
            writer.WriteLine();
		}
	}
}
