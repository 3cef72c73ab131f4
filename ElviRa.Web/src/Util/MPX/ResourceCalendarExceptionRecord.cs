/*
 * Declares record number 57 for resource calendar exceptions, with no fields or Render.
 */
namespace ElviRa.Web.Util.MPX
{
	public class ResourceCalendarExceptionRecord: MPXRecord
	{
		public ResourceCalendarExceptionRecord(MPXFile file): base(file)
		{
		}

		public override int RecordNumber
		{
			get
			{
				return 57;
			}
		}
	}
}
