/*
 * Field with a settable name and importance flag; HasValue and IsVisible are read-only.
 */
using ElviRa.Web.Controls;

namespace ElviRa.Web.Models.UI
{
    public interface IField
    {
        string Name { get; set; }
        bool HasValue { get; }
        bool IsVisible { get; }
        bool IsImportant { get; set; }
    }
}
