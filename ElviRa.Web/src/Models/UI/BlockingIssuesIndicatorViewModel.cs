/*
 * Field model for a blocking-issue indicator, serialized with href and hasBlockingIssue keys for
 * the link and the flag.
 */
namespace ElviRa.Web.Models.UI
{
	using Newtonsoft.Json;
	using ElviRa.Web.Persistence.ColumnMapping;

	[ColumnMappingDataSource(typeof(BlockingIssuesIndicatorColumnMappingDataSource))]
	public class BlockingIssuesIndicatorViewModel : IField
	{
		public string Label { get; set; }

		public string Title { get; set; }

		public string Value { get; set; }

		[JsonProperty("href")]
		public string Link { get; set; }

		public string ImagePath { get; set; }

		[JsonProperty("hasBlockingIssue")]
		public bool HasBlockingIssue { get; set; }

		public bool IsVisible { get; set; }

		public bool IsImportant
		{
			get { return false; }
			set { }
		}

		/// <summary>
		/// Depends only on Value being non-empty, not on HasBlockingIssue.
		/// </summary>
		public bool HasValue
		{
			get { return !string.IsNullOrEmpty(Value); }
		}

		public string Token { get; set; }

		/// <summary>
		/// Alias that reads and writes AssetName.
		/// </summary>
		public string Name
		{
			get { return AssetName; }
			set { AssetName = value; }
		}

		public string AssetName { get; set; }
	}
}
