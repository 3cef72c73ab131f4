/*
 * Declares record number 81 for client links, with no fields or Render.
 */
namespace ElviRa.Web.Util.MPX
{
	public class DDEOLEClientLinksRecord: MPXRecord
	{
		public DDEOLEClientLinksRecord(MPXFile file): base(file)
		{
		}

		public override int RecordNumber
		{
			get
			{
				return 81;
			}
		}
	}
}
