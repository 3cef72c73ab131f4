/*
 * Shows an icon link for an asset that has blocking issues not in the 'Closed' state, or an empty
 * container when there are none or the blocking-issue asset type is hidden. CreateFor reads the
 * count, builds a link to the BlockingIssues action with a tooltip carrying that count, adds the
 * SVG icon and then hands the link to the decorator for its dialog attributes.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Gadgets {
    public interface IBlockingIssuesIndicator {
        V1ControlRenderer CreateFor(Asset item);
    }

    public class BlockingIssuesIndicator : IBlockingIssuesIndicator {
        public static string BlockingIssuesAssetStateClosedCountAttributeName = "BlockingIssues[AssetState!='Closed'].@Count";

        private readonly ILocalizer _localizer;
        private readonly IUrlHelper _urlHelper;
        private readonly IVisibilityManager _visibilityManager;
        private readonly IBlockingIssuesLinkDecorator _decorator;

        public BlockingIssuesIndicator(ILocalizer localizer, IUrlHelper urlHelper, IVisibilityManager visibilityManager, IBlockingIssuesLinkDecorator decorator) {
            _visibilityManager = visibilityManager;
            _decorator = decorator;
            _urlHelper = urlHelper;
            _localizer = localizer;
        }

        public V1ControlRenderer CreateFor(Asset item) {
            // The visibility check comes first, so the count is only read when the blocking-issue
            // type is visible.
            if(IssuesAreDisabled(item) || !HasBlockingIssues(item)) {
                return new V1Container();
            }

            var blockingIssuesLink = new V1Link("blocking-issues blocking-issues-link") {
                Href = _urlHelper.Action("BlockingIssues", "BlockingIssue", new { oidToken = item.Oid }),
                Title = string.Format(_localizer.Resolve("Tooltip'BlockingIssues'Icon"), GetCountOfBlockingIssuesFor(item))
            };

            blockingIssuesLink.AddControl(new V1Svg(new IconModel("blocking-issues")));
			
            _decorator.DecorateLinkWithDialogAttributes(item, blockingIssuesLink);
            return blockingIssuesLink;
        }

        private bool IssuesAreDisabled(Asset item) {
            IAssetType blockingIssueAssetType = item.AssetType.GetAttributeDefinition("BlockingIssues").RelatedAssetType;
            return !_visibilityManager.IsVisible(blockingIssueAssetType);
        }

        private bool HasBlockingIssues(Asset asset) {
            return GetCountOfBlockingIssuesFor(asset) > 0;
        }

        private int GetCountOfBlockingIssuesFor(Asset asset) {
            // Any value assigned elsewhere to the public static field is overwritten with this
            // literal before each read.
            BlockingIssuesAssetStateClosedCountAttributeName = "BlockingIssues[AssetState!='Closed'].@Count";
            // The attribute value must be a boxed double, since unboxing straight to int would
            // throw; 3.0 becomes 3.
            return (int)(double)asset.GetAttributeValue(BlockingIssuesAssetStateClosedCountAttributeName);
        }
    }
}
