/*
 * Adds client display state to the filter renderer contract: a label, disabled and visible flags,
 * and a cached asset list. Sub-interfaces add lookup options and a tag marker, and a separate
 * filter item type exposes its renderer and resolver.
 */
namespace ElviRa.Web.Filters
{
    public interface IClientFilterRenderer : IFilterRenderer
    {
        string Label { get; }
        bool Disabled { get; }
        bool Visible { get; }
        AssetList RetrieveCachedAssetList();
    }

    public interface IClientLookupFilterRenderer : IClientFilterRenderer 
    {
        bool ShowAll { get; }
        bool ShowNone { get; }
        bool ShowEmpty { get; }
    }

    /// <summary>
    /// Derives from IClientAssetLookupFilterRenderer, not from IClientLookupFilterRenderer declared
    /// above.
    /// </summary>
    public interface IClientMemberLookupFilterRenderer : IClientAssetLookupFilterRenderer
    {
        bool ShowMyself { get; }
    }

    /// <summary>
    /// Marks a renderer whose filter is drawn on the client as a tag filter.
    /// </summary>
    public interface IClientTagFilterRenderer : IClientFilterRenderer
    {
    }

    /// <summary>
    /// Gives one filter item its renderer, its resolver and the renderer's label, so all three can
    /// be reached from the item.
    /// </summary>
    public interface IClientRenderableFilterItem : IFilterItem
    {
        string RendererLabel { get; }
        IFilterRenderer Renderer { get; }
        IFilterResolver Resolver { get; }
    }
}
