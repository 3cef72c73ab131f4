/*
 * Carries an attachment count and the editor URL, mapped through its declared column data source.
 */
namespace ElviRa.Web.Models.UI
{
	using ElviRa.Web.Persistence.ColumnMapping;

	[ColumnMappingDataSource(typeof(AttachmentsColumnMappingDataSource))]
	public class AttachmentsViewModel
	{
		public int Count { get; set; }

		public string AttachmentsEditorUrl { get; set; }
	}
}
