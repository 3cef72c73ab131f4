/*
 * Turns an asset Oid into a display name, using the given localizer.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Filters {
    public interface IGetDisplayName {
        string GetAssetNameFromOid(Oid oid, ILocalizer localizer);
    }
}
