/*
 * Keeps an ordered list of integer codes and writes them as record 41, joined by the separator
 * after the record number. FindItem returns the first index holding a given code, or -1.
 */
namespace ElviRa.Web.Util.MPX
{
	public class NumericResourceTableDefinitionRecord: MPXRecord
	{
		private System.Collections.ArrayList _items;
        public System.Collections.ArrayList Items { get { return _items; } }

		public NumericResourceTableDefinitionRecord(MPXFile file): base(file)
		{
			this._items = new System.Collections.ArrayList();
		}
		
		public int FindItem(int i)
		{
			for(int idx = 0; idx < _items.Count; idx++ )
			{
				// Unboxing cast: every item must be a boxed int, or InvalidCastException is
				// thrown.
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
				return 41;
			}
		}

        public override void Render(System.IO.TextWriter writer)
        {
            writer.Write(this.RecordNumber); writer.Write(File.SeperatorChar);
            for (int idx = 0; idx < _items.Count; idx++)
            {
                int itm = (int)_items[idx];
                writer.Write(itm);
                // No separator follows the last item; an empty list writes the record number and
                // one separator.
                if (idx != _items.Count - 1)
                    writer.Write(File.SeperatorChar);
            }
            writer.WriteLine();
        }
    }
}
