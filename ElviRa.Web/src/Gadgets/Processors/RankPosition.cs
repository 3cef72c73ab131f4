/*
 * Rank placement choices; Top comes first, so it is the default value.
 */
namespace ElviRa.Web.Gadgets.Processors
{
    public enum RankPosition { Top, Bottom }
}
