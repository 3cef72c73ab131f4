/*
 * Request body listing tags to remove from one named field.
 */
namespace ElviRa.Web.Models.Tags
{
	using System.Collections.Generic;

	public class RemoveBody
	{
		public IEnumerable<string> removeFrom { get; set; }
		public string field { get; set; }
	}
}
