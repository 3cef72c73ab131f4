/*
 * Adds the dialog title and the asset's token as data attributes to the link built by
 * BlockingIssuesIndicator, for use when that link is opened.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    public interface IBlockingIssuesLinkDecorator {
        void DecorateLinkWithDialogAttributes(Asset item, V1Link link);
    }

    public class BlockingIssuesLinkDecorator : IBlockingIssuesLinkDecorator{
        private readonly ILocalizer _localizer;

        public BlockingIssuesLinkDecorator(ILocalizer localizer) {
            _localizer = localizer;
        }

        public void DecorateLinkWithDialogAttributes(Asset item, V1Link link){
            link.Attributes.Add("data-dialogtitle", _localizer.Resolve("Tooltip'BlockingIssues"));
            link.Attributes.Add("data-asset", item.Oid.Token);
        }
    }
}
