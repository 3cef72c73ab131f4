/*
 * Declares record number 26 for base calendar exceptions, with no fields or Render.
 */
namespace ElviRa.Web.Util.MPX
{
	public class BaseCalendarExceptionRecord: MPXRecord
	{
		public BaseCalendarExceptionRecord(MPXFile file): base(file)
		{
		}

		public override int RecordNumber
		{
			get
			{
				return 26;
			}
		}
	}
}
