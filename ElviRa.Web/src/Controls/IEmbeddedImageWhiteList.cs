/*
 * One check of whether an asset is allowed for embedded images.
 */
namespace ElviRa.Web.Controls;

public interface IEmbeddedImageWhiteList
{
    bool IsAssetAllowed();
}
