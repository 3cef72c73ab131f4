/*
 * Redeclares MenuOption as AvatarMenuOption, hiding the base member; code that holds an
 * IMenuController still sees the base property.
 */
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.MetaControllers
{
    public interface IMemberMenuController : IMenuController
    {
        AvatarMenuOption MenuOption { get; }
    }
}
