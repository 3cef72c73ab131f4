/*
 * Declares record number 40 for the text resource table. Its FindItem returns -1 for every
 * argument, and it defines no Render.
 */
namespace ElviRa.Web.Util.MPX
{
	public class TextResourceTableDefinitionRecord: MPXRecord
	{
		public TextResourceTableDefinitionRecord(MPXFile file): base(file)
		{
		}

		public int FindItem(string i)
		{
			return -1;
		}

		public override int RecordNumber
		{
			get
			{
				return 40;
			}
		}
	}
}
