/*
 * A workitem drill-down node with its Subs loaded recursively as children of the same type. Its
 * size comes from an epic-wide estimate sum or a story estimate. URL, skin and icon services are
 * resolved once per instance when it is created.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Models.Visualization.DrillDown
{
    [AssetType("Workitem")]
    public class BreakdownModel :BaseAssetWithWorkitemNumber
    {
        private double? _size;
        private readonly IUrlResolver _urlResolver = ServiceLocator.Locator.Resolve<IUrlResolver>();
        private readonly ISkin _skin = ServiceLocator.Locator.Resolve<ISkin>();
        private readonly IAssetIconService _iconService = ServiceLocator.Locator.Resolve<IAssetIconService>();

        [Relation("Subs", typeof (BreakdownModel))]
        public IList<BreakdownModel> children { get; set; }

        /// <summary>
        /// The epic mapping sums estimates of non-Dead primary workitems beneath it. Both this and
        /// StorySize write the same field, so whichever is assigned last sets Size.
        /// </summary>
        [AttributeDefinition("Epic.SubsAndDown:PrimaryWorkitem[AssetState!='Dead'].Estimate.@Sum")]
		#pragma warning disable
		public double? EpicSize { set { _size = value; } }
		#pragma warning restore

        [AttributeDefinition("Story.Estimate")]
		#pragma warning disable
		public double? StorySize { set { _size = value; } }
		#pragma warning restore

        /// <summary>
        /// Rounded to two decimals. Null when neither size mapping supplied a value.
        /// </summary>
        public double? Size { get { return _size.HasValue ? System.Math.Round(_size.Value, 2) : null; } }

        [AttributeDefinition("Epic.Category.ColorName")]
        public string IconColorClass { get; set; }

        public string HoverHref { get { return _urlResolver.HoverPath(OidToken); } }

        public string WaitImageHref { get { return _skin.ResolveImage("ajax-loader.gif"); } }

        /// <summary>
        /// Converts the asset state through int into the domain AssetState enum before asking the
        /// naming service for a name.
        /// </summary>
        private string AssetTypeFriendlyType { get { return AssetNamingService.GetDomainAssetName(Helper.ToAssetType(AssetType), (ElviRa.AssetState)(int)AssetState); } }
    }
}
