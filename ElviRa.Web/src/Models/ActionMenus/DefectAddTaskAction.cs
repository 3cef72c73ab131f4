/*
 * Menu item that opens a modal for adding a task under the defect. Enabled combines the
 * iteration's state, the defect's own state and the user's rights in the defect's scope. Href
 * embeds the defect's OidToken as AssetContext and a JSON modal config built by ModalConfig,
 * escaped for the query string.
 */
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus
{
    using Services = ElviRa.Services;
    public class DefectAddTaskAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;
        private readonly Services _services;
        private readonly NamedBitCollection _rights;
        private readonly ILocalizer _localizer;

        public DefectAddTaskAction(DefectActionMenuDto dto, IMetaModel meta, Services services, ILocalizer localizer)
        {
            _dto = dto;
            _services = services;
            // Rights needed to add a task are resolved once per item. Enabled requires the scope's
            // effective rights to hold all of them.
            _rights = meta.Rights("EditTasks");
            _localizer = localizer;
        }

        public bool Visible { get { return true; } }
        public bool Enabled
        {
            get
            {
                // A null iteration state counts as open, and the explicit null test matters
                // because a lifted comparison with null yields false. Templates stay enabled even
                // when their own state is Closed or above.
                return (_dto.IterationAssetState == null || _dto.IterationAssetState < AssetState.Closed) &&
                        (_dto.AssetState < AssetState.Closed || _dto.IsTemplate) &&
                        _services.GetEffectiveRights(_dto.Scope).HasAll(_rights);
            }
        }
        
        public string Href
        {
            get { return "contextmodal:/Gadgets/Details/AddTaskInLightbox?Mode=AddOne&NewType=Task&AssetContext=" + _dto.OidToken + "&config=" + System.Uri.EscapeDataString(ModalConfig()); }
        }

        public string Tag 
        {
            get { return "Link'Add Task'Defect"; }
        }

        private string ModalConfig()
        {
            // Buttons is object[] because the anonymous button objects differ in shape, since two
            // carry KeyBoardChange, so new[] would find no common element type. Only Title goes
            // through the localizer; the button titles stay as keys.
            return new
            {
                Title = _localizer.Resolve("Title'Task"),
                position = "CenterScreen",
                ClassName = "add-child-task",
                Buttons = new object[]
                {
                    new { Title = "Link'Save", Callback = "V1.Gadgets.Detail.SaveAndRefresh", Type = ButtonClass.ButtonType.confirm.ClassName },
                    new { Title = "Link'Save and New", Callback = "V1.Gadgets.Detail.SaveAndNew", KeyBoardChange = 13, Type = ButtonClass.ButtonType.confirm.ClassName },
                    new { Title = "Link'Save and View", Callback = "V1.Gadgets.Detail.SaveAndView", Type = ButtonClass.ButtonType.confirm.ClassName },
                    new { Title = "Link'Cancel", Callback = "V1.Gadgets.Detail.CancelModal", KeyBoardChange = 27, Type = ButtonClass.ButtonType.cancel.ClassName }
                }
            }.ToJsonString();
        }
    }
}
