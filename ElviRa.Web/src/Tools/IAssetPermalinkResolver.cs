/*
 * Builds the view URL and the edit URL for an asset identified by its Oid.
 */
namespace ElviRa.Web.Tools;

public interface IAssetPermalinkResolver
{
    string GetUrl(Oid oid);
    string GetEditUrl(Oid oid);
}
