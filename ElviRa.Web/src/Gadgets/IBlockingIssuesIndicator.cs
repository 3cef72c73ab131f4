/*
 * Builds a V1ControlRenderer for the given asset.
 */
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
    public interface IBlockingIssuesIndicator
    {
        V1ControlRenderer CreateFor(Asset item);
    }
}
