/*
 * Holds the hover fields for Bundle assets: a count of change sets that have no primary workitems,
 * and a label for that count from a localizer resolved on first use.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("Bundle")]
    public class BundleHoverViewModel
    {
        private ILocalizer _localizer;

        [AssetTypeToken]
        public string AssetName { get; set; }

        [Oid]
        public string OidToken { get; set; }

        [AttributeDefinition("ChangeSets[PrimaryWorkitems.@Count='0'].@Count")]
        public int RogueChangeSetsCount { get; set; }

        protected ILocalizer Localizer
        {
            // The first read stores the located localizer in _localizer, and later reads reuse it.
            get { return _localizer ?? (_localizer = Locator.Resolve<ILocalizer>()); }
        }

        public string RogueCommitsLabel
        {
            get { return Localizer.Resolve("RogueCommits"); }
        }
    }
}
