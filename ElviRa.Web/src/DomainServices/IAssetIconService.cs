/*
 * Produces asset icons either as markup strings or as V1ControlRenderer objects. Each form has
 * four overloads, adding an optional state, then a colour, then a title. GetIconId returns the
 * icon id for a type, and its state argument defaults to null.
 */
using ElviRa.Web.Controls;

namespace ElviRa.Web.DomainServices;

public interface IAssetIconService
{
    string GetAssetIconMarkup(string assetType);
    string GetAssetIconMarkup(string assetType, AssetState? assetState);
    string GetAssetIconMarkup(string assetType, AssetState? assetState, string color);
    string GetAssetIconMarkup(string assetType, AssetState? assetState, string color, string title);
    V1ControlRenderer GetAssetIcon(string assetType);
    V1ControlRenderer GetAssetIcon(string assetType, AssetState? assetState);
    V1ControlRenderer GetAssetIcon(string assetType, AssetState? assetState, string color );
    V1ControlRenderer GetAssetIcon(string assetType, AssetState? assetState, string color, string title);
    string GetIconId(string assetType, AssetState? assetState = null);
}
