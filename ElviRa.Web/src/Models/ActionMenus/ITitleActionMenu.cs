namespace ElviRa.Web.Models.ActionMenus {
    public interface ITitleActionMenu : IActionMenu {
        string TitleTag { get; } // the message tag used to lookup the title text on the client
    }
}
