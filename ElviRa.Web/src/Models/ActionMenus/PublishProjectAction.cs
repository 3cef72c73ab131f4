/*
 * An entry that needs no dto, is always visible and enabled, and has an href that publishes the
 * project timeline.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class PublishProjectAction : IActionItem
    {
        public bool Visible { get { return true; } }

        public bool Enabled { get { return true; } }

        public string Href {get {return "publish:ProjectTimeline";}}

        public string Tag {get {return "Timeline'User'Title";}}
    }
}
