/*
 * Holds the basic and advanced import URLs.
 */
namespace ElviRa.Web.Models.Import
{
    public class ImportPageViewModel
    {
        public string BasicUrl { get; set; }
        public string AdvancedUrl { get; set; }
        /// <summary>
        /// False for a null, empty or whitespace-only URL.
        /// </summary>
        public bool HasAdvancedUrl { get { return !string.IsNullOrWhiteSpace(AdvancedUrl); } }
    }
}
