/*
 * One menu entry: text, icon, id, CSS class, colour, URL, selection state, whether it has
 * sub-options, and extra attributes keyed by name.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.UI
{
    public interface IMenuOption
    {
        string Text { get; }
        bool HasOptions { get; }
        string IconName { get; }
        IDictionary<string, object> Attributes { get; }
        string ID { get; }
        string CssClass { get; }
        bool Selected { get; }
        string Url { get; }
        string Color { get; }
    }
}
