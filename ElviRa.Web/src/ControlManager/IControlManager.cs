/*
 * Serves controls for attributes. Callers pass an attribute, or an attribute definition with its
 * asset, together with render mode, pending updates and the surrounding asset list. They get back
 * a renderer, export text or data, or raw text. CreateControlInfo packs the same arguments into a
 * ControlInfo, the input that IControlBuilder methods take, and GetControlBuilder returns the
 * builder for a definition.
 */
using System.Collections;
using ElviRa.Web.Controls;

namespace ElviRa.Web.ControlManager;

public interface IControlManager
{
    V1ControlRenderer GetRenderableControl(IAttribute attribute, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList);
    V1ControlRenderer GetRenderableControl(IAttributeDefinition attribdef, Asset asset, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList);
    string GetExport(IAttributeDefinition attribdef, Asset asset, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList);
    object GetExportData(IAttributeDefinition attribdef, Asset asset, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList);
    string GetRawText(IAttributeDefinition attribdef, Asset asset, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList);
    /// <summary>
    /// Overloads check support by definition or by attribute.
    /// </summary>
    bool SupportsControl(IAttributeDefinition attribdef);
    bool SupportsControl(IAttribute attribute);
    string UniqueID();
    /// <summary>
    /// Returns the AttributeSelection that a definition's control needs loaded.
    /// </summary>
    AttributeSelection GetNeededAttributes(IAttributeDefinition attribdef);

    /// <summary>
    /// Returns the builder's System.Type, while GetControlBuilder below returns an instance.
    /// </summary>
    System.Type GetControlBuilderType(IAttributeDefinition definition);
    IControlBuilder GetControlBuilder(IAttributeDefinition definition);
    ControlInfo CreateControlInfo(Asset asset, IAttributeDefinition attribdef, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList);

}
