/*
 * Empty entry for unrecognized asset types; every property keeps its default.
 */
namespace ElviRa.Web.DomainServices.Breadcrumbs.AncestryLinks
{
    public class UnsupportedAncestryLink : AncestryLink
    {
    }
}
