/*
 * Summarizes one asset type's quick-search hits and builds the link to more results.
 * Conversations, planning rooms and team rooms get fixed page URLs. Other types go to advanced
 * search only when that feature is visible, and the listed tab types also get a type facet. Labels
 * are localized and use the plural form when the count is above one.
 */
namespace ElviRa.Web.Models.UI
{
    using System.Linq;
    using System.Globalization;
    using ElviRa.ServiceLocator;
    using ElviRa.Web.Util;
    using ElviRa.Web.Visibility;

    public class QuickSearchResultGroup
    {
        /// <summary>
        /// Only these types get an AssetFacet parameter on the advanced search URL.
        /// </summary>
        private static readonly string[] AdvancedTabs = { "Story", "Defect", "Task", "Test", "Request", "Issue", "Epic" };

        public string Type { get; set; }
        public int Count { get; set; }

        public string Term { get; set; }

        private bool HasAdvancedTab { get { return AdvancedTabs.Contains(Type); } }

        public string Href
        {
            get
            {
                if (Type == "Conversation")
                {
                    // Term is URL encoded before it is appended.
                    var path = "~/Default.aspx?menu=Conversations&stream=GlobalStream:GlobalStream&search=" + System.Uri.EscapeDataString(Term ?? "");
                    return new V1Url(path).ToString();
                }
                if (Type == "PlanningRoom")
                {
                    var path = "~/Default.aspx?menu=PlanningRoomsPage";
                    return new V1Url(path).ToString();
                }
                if (Type == "TeamRoom")
                {
                    var path = "~/Default.aspx?menu=TeamRoomsPage";
                    return new V1Url(path).ToString();
                }
                if (VisibilityExtensions.IsFeatureVisible("AdvancedSearch"))
                {
                    // Example: Term "a b" and Type "Defect" give
                    // "~/Search.mvc/Advanced?q=a%20b&AssetFacet=Defect" before V1Url converts it.
                    string path = "~/Search.mvc/Advanced?q=" + System.Uri.EscapeDataString(Term ?? "");
                    if (HasAdvancedTab)
                    {
                        path += "&AssetFacet=" + Type;
                    }
                    return new V1Url(path).ToString();
                }
                // Without advanced search, all other types get a single space instead of a URL.
                return " ";
            }
        }

        /// <summary>
        /// Example: Count 2 and Type "Story" resolve the key "Plural'Story"; a Count of 0 or 1
        /// resolves "Story".
        /// </summary>
        public string Label { get { return Locator.Resolve<ILocalizer>().Resolve((Count > 1 ? "Plural'" : "") + Type); } }

        public string CountLabel { get { return Count.ToString(CultureInfo.InvariantCulture); } }
    }
}
