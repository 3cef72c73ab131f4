/*
 * Placeholder for a hidden ancestor: only IsRestricted and a localized name are set, with no
 * links.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices.Breadcrumbs.AncestryLinks
{
    public class RestrictedAncestryLink : AncestryLink
    {
        public RestrictedAncestryLink(ILocalizer localizer) {
            IsRestricted = true;
            Name = localizer.Resolve("AccessRestricted");
        }
    }
}
