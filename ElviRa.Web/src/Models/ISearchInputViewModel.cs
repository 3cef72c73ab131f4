/*
 * Search box texts; only SearchShowLabelText is settable.
 */
namespace ElviRa.Web.Models
{
    public interface ISearchInputViewModel
    {
        string SearchBoxLabelText { get; }
        string SearchButtonText { get; }
        string SearchShowLabelText { get; set; }
    }
}
