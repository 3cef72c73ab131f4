/*
 * A trackable epic whose amounts come from estimate sums over all primary workitems beneath it. It
 * also provides icon markup colored by its category.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Models.RoadmappingIntegration
{
    public class TrackableEpic : TrackableAsset
    {
        #pragma warning disable
        /// <summary>
        /// These getters read only the Epic* properties that the query fills.
        /// </summary>
        public override double? Remaining { get { return EpicRemaining; } }

        public override double? Completed { get { return EpicCompleted; } }
        #pragma warning restore

        [AttributeDefinition("Epic.SubsAndDown:PrimaryWorkitem[EffectiveAssetState!='Closed'].Estimate.@Sum")]
        public double? EpicRemaining { get; set; }

        [AttributeDefinition("Epic.SubsAndDown:PrimaryWorkitem[EffectiveAssetState='Closed'].Estimate.@Sum")]
        public double? EpicCompleted { get; set; }

        public string SVGHtml {
            get {
                // The icon service is resolved on every read, and markup is built for "Epic" in
                // the category's color name.
                var assetIcons = Locator.Resolve<IAssetIconService>();
                return assetIcons.GetAssetIconMarkup("Epic", null, EpicColorName);
            }
        }

        [AttributeDefinition("Epic.Category.ColorName")]
        public string EpicColorName { get; set; }
    }
}
