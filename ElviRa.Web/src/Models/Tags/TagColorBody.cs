/*
 * Request body pairing one tag with a color name to assign to it.
 */
namespace ElviRa.Web.Models.Tags
{
	public class TagColorBody
	{
		public string tag { get; set; }
		public string colorName { get; set; }
	}
}
