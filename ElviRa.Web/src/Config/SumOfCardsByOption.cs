/*
 * Ways to sum cards: none, by count, by Swag, or by estimate points.
 */
namespace ElviRa.Web.Config;

public enum SumOfCardsByOption
{
    None,
    Count,
    Swag,
    EstimatePts
}
