/*
 * Pairs a duration unit's stored value with its display text.
 */
namespace ElviRa.Web.Models.UI;

public class DurationUnitViewModel
{
    public string Value { get; set; }

    public string DisplayValue { get; set; }
}
