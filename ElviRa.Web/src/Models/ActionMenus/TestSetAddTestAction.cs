/*
 * Menu item that opens a modal for adding a test to a test set. It is enabled when the iteration
 * is open or absent, the test set is below Closed with no template exception, and all
 * EditRegressionTests rights are held in its scope.
 */
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus
{
    using Services = ElviRa.Services;
    public class TestSetAddTestAction : IActionItem
    {
        private readonly TestSetActionMenuDto _dto;
        private readonly Services _services;
        private readonly NamedBitCollection _rights;
        private readonly ILocalizer _localizer;

        public TestSetAddTestAction(TestSetActionMenuDto dto, IMetaModel meta, Services services, ILocalizer localizer)
        {
            _dto = dto;
            _services = services;
            // The rights are resolved once here and compared against the scope's effective rights
            // on each read of Enabled.
            _rights = meta.Rights("EditRegressionTests");
            _localizer = localizer;
        }

        public string Href
        {
            get { return "contextmodal:/Widgets/Details/AddTestInLightbox?Mode=AddOne&NewType=Test&AssetContext=" + _dto.OidToken + "&config=" + System.Uri.EscapeDataString(ModalConfig()); }
        }

        private string ModalConfig()
        {
            // Both buttons share one anonymous shape, including KeyBoardChange, so new[] infers a
            // single element type; adding a button without KeyBoardChange would stop this from
            // compiling. Here Save takes KeyBoardChange 13, and there are no Save and New or Save
            // and View buttons.
            return new
            {
                Title = _localizer.Resolve("Title'Test"),
                position = "CenterScreen",
                ClassName = "add-child-test",
                Buttons = new[]
                {
                    new { Title = "Link'Save", Callback = "V1.Gadgets.Detail.SaveAndRefresh", KeyBoardChange = 13, Type = ButtonClass.ButtonType.confirm.ClassName },
                    new { Title = "Link'Cancel", Callback = "V1.Gadgets.Detail.CancelModal", KeyBoardChange = 27, Type = ButtonClass.ButtonType.cancel.ClassName }
                }
            }.ToJsonString(); 
        }

        public bool Visible { get { return true; } }
        public bool Enabled
        {
            get
            {
                // As with the defect items, a null IterationAssetState counts as open, because the
                // lifted < on null is false.
                return (_dto.IterationAssetState == null || _dto.IterationAssetState < AssetState.Closed) &&
                        _dto.AssetState < AssetState.Closed &&
                        _services.GetEffectiveRights(_dto.Scope).HasAll(_rights);
            }
        }
        public string Tag { get { return "Link'Add Test'TestSet"; } }
    }
}
