/*
 * Declares record number 10 for currency settings, with no fields or Render.
 */
namespace ElviRa.Web.Util.MPX
{
	public class CurrencySettingsRecord: MPXRecord
	{
		public CurrencySettingsRecord(MPXFile file): base(file)
		{
		}

		public override int RecordNumber
		{
			get
			{
				return 10;
			}
		}
	}
}
