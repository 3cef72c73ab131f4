/*
 * Builds the request context-menu item that opens a modal for adding a defect. The constructor
 * resolves the EditDefects rights once. Enabled then compares them with the effective rights
 * fetched for the request's scope each time it is read. Each time Href is read it calls
 * ModalConfig and puts the escaped JSON in the config query value of a contextmodal target, so the
 * localized title is resolved at that point.
 */
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using static ElviRa.Web.Controls.ButtonClass;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus {
    using Services = ElviRa.Services;
    /// <summary>
    /// Menu action for generating a defect from a given request.
    /// </summary>
    public class RequestGenerateDefectAction : IActionItem {
        private readonly RequestActionMenuDto _dto;
        private readonly Services _services;
        /// <summary>
        /// Resolved once per instance; HasAll in Enabled requires every bit of this collection, not
        /// just one of them.
        /// </summary>
        private readonly NamedBitCollection _rights;
        private readonly ILocalizer _localizer;

        public RequestGenerateDefectAction(RequestActionMenuDto dto, Meta.IMetaModel meta, Services services, ILocalizer localizer) {
            _dto = dto;
            _services = services;
            _rights = meta.Rights("EditDefects");
            _localizer = localizer;
        }

        public bool Visible {
            // Both conditions must hold: the request is not a template and Defect is licensed.
            get { return !_dto.IsTemplate && Helper.ToAssetType("Defect").IsLicensed; }
        }

        /// <summary>
        /// Requires a state ordered before Closed; because &amp;&amp; short-circuits, a closed
        /// request never triggers the rights lookup.
        /// </summary>
        public bool Enabled {
            get { return _dto.AssetState < AssetState.Closed && _services.GetEffectiveRights(_dto.Scope).HasAll(_rights); }
        }

        /// <summary>
        /// The JSON is URI-escaped in Href because it travels as a query value.
        /// </summary>
        private string ModalConfig() {
            var config = (new {
                title = _localizer.Resolve("Title'Defect"),
                position = "CenterScreen",
                tag = "add-child-defect",
                buttons = new object[] {
                    new {
                        // Buttons keep their array order in the JSON; only Save and Cancel carry a
                        // numeric tag, and the middle button has none.
                        name = "Link'Save",
                        @event = "JALVERIA.Gadgets.Detail.SaveAndRefresh",
                        tag = 13,
                        @class = ButtonType.confirm.ClassName
                    },
                    new {
                        name = "Link'Ok'Close'Request",
                        @event = "JALVERIA.Gadgets.Detail.SaveAndClose",
                        @class = ButtonType.confirm.ClassName
                    },
                    new {
                        name = "Link'Cancel",
                        @event = "JALVERIA.Gadgets.Detail.CancelModal",
                        tag = 27,
                        @class = ButtonType.cancel.ClassName
                    }
                }
            });
            // Anonymous-type property names become the JSON keys, so @event and @class are written
            // as event and class.
            return config.ToJsonString();
        }

        public string Href {
            // Uses Mode=AddOne, unlike the Mode=Add of the story action.
            get { return "contextmodal:" + "/Widgets/Details/AddWorkitemInLightbox?Mode=AddOne&NewType=Defect" + "&config=" + System.Uri.EscapeDataString(ModalConfig()); }
        }

        public string Tag {
            get { return "Link'Generate Defect'Request"; }
        }
    }
}
