/*
 * Settable label, display value, visibility and inactive flag for one list entry.
 */
namespace ElviRa.Web.Models.UI
{
    public interface IDisplayAsList
    {
        string Label { get; set; }
        string DisplayValue { get; set; }
        bool IsVisible { get; set; }
        bool IsInactive { get; set; }
    }
}
