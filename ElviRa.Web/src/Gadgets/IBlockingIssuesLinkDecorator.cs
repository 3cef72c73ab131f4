/*
 * Adds dialog attributes to a V1Link for the given asset.
 */
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
    public interface IBlockingIssuesLinkDecorator
    {
        void DecorateLinkWithDialogAttributes(Asset item, V1Link link);
    }
}
