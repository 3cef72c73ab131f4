/*
 * Turns an asset key into a filter display name: the null key gives the localized "Unassigned"
 * text, otherwise whatever name the widget lookup writes out, with its success result ignored.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web.Filters
{
    public class DisplayNameGetter : IGetDisplayName
    {
        public string GetAssetNameFromOid(Oid oid, ILocalizer localizer)
        {
            if (oid.IsNull)
            {
                return localizer.Resolve("Unassigned");
            }
            string filtername;
            Widget.TryGetAssetDisplayName(oid, out filtername);
            return filtername;
        }
    }
}
