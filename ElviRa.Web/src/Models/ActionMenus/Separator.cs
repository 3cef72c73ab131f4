/*
 * A menu node with no members, placed between entries to separate them.
 */
using System.Web.Mvc;

namespace ElviRa.Web.Models.ActionMenus
{
    public class Separator : IMenuNode
    {
        public Separator() { }
    }
}
