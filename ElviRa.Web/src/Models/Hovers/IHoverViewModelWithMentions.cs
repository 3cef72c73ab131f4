/*
 * Hover view model that also reports whether the asset is mentioned.
 */
using System.Web;

namespace ElviRa.Web.Models.Hovers
{
    public interface IHoverViewModelWithMentions : IHoverViewModel
    {
        bool IsMentioned { get; }
    }
}
