/*
 * Declares record number 80 for project names, with no fields or Render.
 */
namespace ElviRa.Web.Util.MPX
{
	public class ProjectNamesRecord: MPXRecord
	{
		public ProjectNamesRecord(MPXFile file): base(file)
		{
		}

		public override int RecordNumber
		{
			get
			{
				return 80;
			}
		}
	}
}
