/*
 * Declares record number 72 for recurring tasks, with no fields or Render.
 */
namespace ElviRa.Web.Util.MPX
{
	public class RecurringTaskRecord: MPXRecord
	{
		public RecurringTaskRecord(MPXFile file): base(file)
		{
		}

		public override int RecordNumber
		{
			get
			{
				return 72;
			}
		}
	}
}
