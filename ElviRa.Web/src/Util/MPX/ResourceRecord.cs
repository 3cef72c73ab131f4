/*
 * Writes one resource as record 50: each item's ToString output in list order, joined by the
 * separator, with none after the last. Items are written unescaped. A null item throws
 * NullReferenceException.
 */
using System.IO;

namespace ElviRa.Web.Util.MPX
{
	public class ResourceRecord: MPXRecord
	{
		private System.Collections.ArrayList _items;
        
        public System.Collections.ArrayList Items { get { return _items; } }

		public ResourceRecord(MPXFile file): base(file)
		{
			_items = new System.Collections.ArrayList();
		}

		public override int RecordNumber
		{
			get
			{
				return 50;
			}
		}

        public override void Render(TextWriter writer)
        {
            writer.Write(this.RecordNumber);
            writer.Write(File.SeperatorChar);
            for (int idx = 0; idx < _items.Count; idx++)
            {
                object o = _items[idx];
                writer.Write(o.ToString());
                if (idx != _items.Count - 1)
                    writer.Write(File.SeperatorChar);
            }
            writer.WriteLine();
        }
    }
}
