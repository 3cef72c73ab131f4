/*
 * Holds plain settable data for one mention: name, number, icon markup, kind, identity and links.
 * It computes nothing itself and uses none of the inherited services.
 */
namespace ElviRa.Web.Models {
    public class MentionViewModel : SmartViewModel {
        public string Name { get; set; }
        public string Number { get; set; }
        public string AssetIconMarkup { get; set; }
        public string Kind { get; set; }
        public string OidToken { get; set; }
        public bool IsClosed { get; set; }
        public string Permalink { get; set; }
        public string AssetType { get; set; }
        public string Url { get; set; }
    }
}
