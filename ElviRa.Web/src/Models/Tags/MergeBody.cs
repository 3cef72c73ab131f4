/*
 * Request body naming a tag field, the tags to merge, and the tag they merge into.
 */
namespace ElviRa.Web.Models.Tags
{
	using System.Collections.Generic;

	public class MergeBody
	{
		public string MergeTo { get; set; }
		public IEnumerable<string> MergeFrom { get; set; }
		public string Field { get; set; }
	}
}
