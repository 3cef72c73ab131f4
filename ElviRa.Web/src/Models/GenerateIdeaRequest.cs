/*
 * Holds the five string inputs of an idea request, with no defaults or validation, so any of them
 * may be null.
 */
namespace ElviRa.Web.Models
{
    public class GenerateIdeaRequest
    {
        public string Asset { get; set; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public string Forum { get; set; }
		public string Category { get; set; }
    }
}
