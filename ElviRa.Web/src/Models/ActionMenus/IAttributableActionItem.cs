/*
 * Action item that carries a mutable string-to-string attribute dictionary.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus
{
    public interface IAttributableActionItem : IActionItem
    {
        Dictionary<string, string> Attributes { get; }
    }
}
