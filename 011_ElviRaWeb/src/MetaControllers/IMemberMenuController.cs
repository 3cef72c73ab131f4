using ElviRa.Web.Models.UI;
using ElviRa.Web.Legacy.UI.Controllers;

namespace ElviRa.Web.MetaControllers
{
    /// <summary>
    /// Menu that is shown under the member's avatar.
    /// </summary>
    public interface IMemberMenuController : IMenuController
    {
        AvatarMenuOption MenuOption { get; }
    }
}
