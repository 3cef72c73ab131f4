/*
 * Keeps an ordered list of field names and writes them as record 60, joined by the separator with
 * none after the last. FindItem returns the first index whose item equals a string by value, or
 * -1.
 */
using System.IO;

namespace ElviRa.Web.Util.MPX
{
	public class TextTaskTableDefinitionRecord: MPXRecord
	{
		private System.Collections.ArrayList _items;
		public System.Collections.ArrayList Items 
		{
			get
			{
				return this._items;
			}
		}
		public TextTaskTableDefinitionRecord(MPXFile file): base(file)
		{
			_items = new System.Collections.ArrayList();
		}
		public int FindItem(string i)
		{
			for(int idx = 0; idx < _items.Count; idx++)
			{
				// The "as" cast turns a non-string item into null, so FindItem(null) matches the
				// first null or non-string item.
				string itm = _items[idx] as string;
				if(itm == i)
					return idx;
			}
			return -1;
		}
		public override int RecordNumber
		{
			get
			{
				return 60;
			}
		}
		public override void Render(System.IO.TextWriter writer)
		{
			writer.Write(this.RecordNumber);
			writer.Write(File.SeperatorChar);
			for(int idx = 0; idx < this._items.Count; idx++ )
			{
				object o = this._items[idx];
				writer.Write(o.ToString());
				if(idx != _items.Count -1)
					writer.Write(File.SeperatorChar);

			}
			writer.WriteLine();
		}
	}
}
