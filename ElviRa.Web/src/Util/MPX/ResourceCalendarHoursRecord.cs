/*
 * Declares record number 56 for resource calendar hours, with no fields or Render.
 */
namespace ElviRa.Web.Util.MPX
{
	public class ResourceCalendarHoursRecord: MPXRecord
	{
		public ResourceCalendarHoursRecord(MPXFile file): base(file)
		{
		}

		public override int RecordNumber
		{
			get
			{
				return 56;
			}
		}
	}
}
