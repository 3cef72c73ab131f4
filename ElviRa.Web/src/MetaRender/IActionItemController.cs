/*
 * Describes one action item, exposes its precedent chain, and builds the item's FluffyAction
 * through CreateAction.
 */
namespace ElviRa.Web.MetaRender {
    using ElviRa.Web.Gadgets;
    using ElviRa.Web.MetaControllers;
    using ElviRa.Web.Util;

    public interface IActionItemController {
        bool HasAnyPrecedents { get; }
        bool HasMultiplePrecedents { get; }
        /// <summary>
        /// Typed as this same interface, so precedents can be followed one step at a time.
        /// </summary>
        IActionItemController TopRowPrecedent { get; }
        string ID { get; }
        string TitleTag { get; }
        string TitleText { get; }
        bool IsActionVisible { get; }
        FluffyAction CreateAction();
    }
}
