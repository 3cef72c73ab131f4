/*
 * Sets a list value's visibility within a scheme, given either the scheme's Oid or the scheme
 * asset.
 */
namespace ElviRa.Web.Models.Visibility
{
    public interface IListValueVisibilityConfiguration
    {
        void SetVisibility(Oid schemeOid, string listValue, bool visible);
        void SetVisibility(StandardAsset scheme, string listValue, bool visible);
    }
}
