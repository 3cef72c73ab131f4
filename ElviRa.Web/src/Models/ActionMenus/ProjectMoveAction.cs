/*
 * Offers moving a project. It is shown when CanMove is set and enabled only for a project that is
 * not read-only and whose state sorts before Closed. Its href opens MoveScopePage with a JSON
 * popup configuration.
 */
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Models.ActionMenus
{
    public class ProjectMoveAction : IActionItem
    {
        private readonly ProjectActionMenuDto _dto;

        public ProjectMoveAction(ProjectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return _dto.CanMove; } }

        public bool Enabled { get { return _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; } }

        public string Href {get
        {
            // The configuration is rebuilt on every read of Href. The object holds the popup
            // title, position, width, and the Save and Cancel buttons, and ToJsonString then turns
            // it into text.
            var config = new
            {
                title = "Title'MoveScopePage Popup",
                position = "CenterScreen",
                width = 640,
                buttons = new object[]
                {
                    new
                    {
                        name = "Link'Save",
                        value = "V1Next.Gadgets.MoveScope.Save",
                        preferred = 13,
                        style = ButtonClass.ButtonType.confirm.ClassName
                    },
                    new
                    {
                        name = "Link'Cancel",
                        value = "V1.True",
                        preferred = 27,
                        style = ButtonClass.ButtonType.cancel.ClassName
                    }
                }
            }.ToJsonString();

            // EscapeDataString percent-encodes the JSON so that its braces, quotes and commas stay
            // inside the config query value.
            return "modalentity:MoveScopePage?config=" + System.Uri.EscapeDataString(config);
        }
    }

        public string Tag { get { return "Link'Move Scope"; } }
    }
}
