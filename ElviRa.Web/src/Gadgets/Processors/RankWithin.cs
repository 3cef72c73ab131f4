/*
 * Scopes a rank can apply within; List comes first, so it is the default value.
 */
namespace ElviRa.Web.Gadgets.Processors
{
    public enum RankWithin { List, Project, Page, Wsjf }
}
