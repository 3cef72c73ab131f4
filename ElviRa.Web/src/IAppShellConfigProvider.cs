/*
 * Builds an AlvoTiaAppshellConfig for a concept, from nothing else or from a room config or a
 * project bar view model; concept is optional only in the first overload.
 */
using ElviRa.Web.Models.UI;

namespace ElviRa.Web;

public interface IAppShellConfigProvider
{
    AlvoTiaAppshellConfig GetAppShellConfig(string concept = "");
    AlvoTiaAppshellConfig GetAppShellConfig(RoomConfigViewModel roomConfig, string concept);
    AlvoTiaAppshellConfig GetAppShellConfig(ProjectBarViewModel projectBar, string concept);
}
