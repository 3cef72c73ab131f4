/*
 * Sets one named attribute of the asset given by oid token to a value.
 */
namespace ElviRa.Web.DomainServices;

public interface IAssetService
{
    void UpdateAsset(string oidToken, string name, object value);
}
