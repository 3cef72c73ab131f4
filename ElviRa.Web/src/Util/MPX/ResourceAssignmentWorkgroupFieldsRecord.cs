/*
 * Declares record number 76 for assignment workgroup fields, with no fields or Render.
 */
namespace ElviRa.Web.Util.MPX
{
	public class ResourceAssignmentWorkgroupFieldsRecord: MPXRecord
	{
		public ResourceAssignmentWorkgroupFieldsRecord(MPXFile file): base(file)
		{
		}

		public override int RecordNumber
		{
			get
			{
				return 76;
			}
		}
	}
}
