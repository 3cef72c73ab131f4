/*
 * Declares record number 51 for resource notes, with no fields or Render.
 */
namespace ElviRa.Web.Util.MPX
{
	public class ResourceNoteRecord: MPXRecord
	{
		public ResourceNoteRecord(MPXFile file): base(file)
		{
		}

		public override int RecordNumber
		{
			get
			{
				return 51;
			}
		}
	}
}
