/*
 * Carries a link count and the links editor URL for its column data source.
 */
namespace ElviRa.Web.Models.UI
{
	using ElviRa.Web.Persistence.ColumnMapping;

	[ColumnMappingDataSource(typeof(LinksColumnMappingDataSource))]
	public class LinksViewModel
	{
		public int Count { get; set; }

		public string LinksEditorUrl { get; set; }
	}
}
