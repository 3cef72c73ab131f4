/*
 * Declares record number 55 for resource calendar definitions, with no fields or Render.
 */
namespace ElviRa.Web.Util.MPX
{
	public class ResourceCalendarDefinitionRecord: MPXRecord
	{
		public ResourceCalendarDefinitionRecord(MPXFile file): base(file)
		{
		}

		public override int RecordNumber
		{
			get
			{
				return 55;
			}
		}
	}
}
