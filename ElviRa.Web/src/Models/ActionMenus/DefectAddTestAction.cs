/*
 * Menu item that opens a modal for adding a test under the defect. It mirrors the add-task item
 * but is gated on EditTests and uses the add-child-test class. Its Href carries the OidToken as
 * AssetContext and the escaped JSON config.
 */
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus
{
    using Services = ElviRa.Services;
    public class DefectAddTestAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;
        private readonly Services _services;
        private readonly NamedBitCollection _rights;
        private readonly ILocalizer _localizer;

        public DefectAddTestAction(DefectActionMenuDto dto, IMetaModel meta, Services services, ILocalizer localizer)
        {
            _dto = dto;
            _services = services;
            // All of these rights must be held in the defect's scope, which is checked through
            // GetEffectiveRights each time Enabled is read.
            _rights = meta.Rights("EditTests");
            _localizer = localizer;
        }

        public bool Visible { get { return true; } }
        public bool Enabled
        {
            get
            {
                // All three conditions are required: the iteration is absent or below Closed, the
                // defect is below Closed unless it is a template, and the rights above are held.
                // Example: a closed defect in an open iteration is disabled unless IsTemplate is
                // true.
                return (_dto.IterationAssetState == null || _dto.IterationAssetState < AssetState.Closed) &&
                        (_dto.AssetState < AssetState.Closed || _dto.IsTemplate) &&
                        _services.GetEffectiveRights(_dto.Scope).HasAll(_rights);
            }
        }

        public string Href
        {
            // EscapeDataString keeps the JSON's quotes, braces and ampersands from breaking the
            // query string.
            get { return "contextmodal:/Gadgets/Details/AddTestInLightbox?Mode=AddOne&NewType=Test&AssetContext=" + _dto.OidToken + "&config=" + System.Uri.EscapeDataString(ModalConfig()); }
        }

        public string Tag
        {
            get { return "Link'Add Test'Defect"; }
        }

        private string ModalConfig()
        {
            // Save and New carries KeyBoardChange 13 and Cancel carries 27. The other two buttons
            // set none, which is why the array has to be object[].
            return new
            {
                Title = _localizer.Resolve("Title'Test"),
                position = "CenterScreen",
                ClassName = "add-child-test",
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
