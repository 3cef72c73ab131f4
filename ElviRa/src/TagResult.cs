/*
 * Property-only data carriers: a tag result with colour and counts, an invalid result that adds a
 * message, and a value-colour tag pair.
 */
namespace ElviRa
{
	public class TagResult
	{
		public string tag { get; set; }
		public string colorName { get; set; }
		public int count { get; set; }
		public int visibleCount { get; set; }
	};

	public class InvalidTagResult : TagResult
	{
		public string message { get; set; }
	};
	public class Tag
	{
		public string Value { get; set; }
		public string Color { get; set; }
	};
}
