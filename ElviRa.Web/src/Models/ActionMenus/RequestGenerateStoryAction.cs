/*
 * Builds the request context-menu item that opens a modal for adding a story. The constructor
 * resolves the EditStories rights once, and each Enabled read checks them against the effective
 * rights of the request's scope. Each time Href is read it calls ModalConfig, escapes the
 * resulting JSON and appends it as the config query value of a contextmodal target.
 */
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using static ElviRa.Web.Controls.ButtonClass;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus {
    using Services = ElviRa.Services;
    /// <summary>
    /// Menu action for generating a story from a given request.
    /// </summary>
    public class RequestGenerateStoryAction : IActionItem {
        private readonly RequestActionMenuDto _dto;
        private readonly Services _services;
        /// <summary>
        /// Fetched once from the meta model by name; the instance keeps it for every Enabled read.
        /// </summary>
        private readonly NamedBitCollection _rights;
        /// <summary>
        /// Read only by ModalConfig, which resolves the title key each time Href is built.
        /// </summary>
        private readonly ILocalizer _localizer;

        public RequestGenerateStoryAction(RequestActionMenuDto dto, Meta.IMetaModel meta, Services services, ILocalizer localizer) {
            _dto = dto;
            _services = services;
            _rights = meta.Rights("EditStories");
            _localizer = localizer;
        }

        /// <summary>
        /// Generation actions are hidden for templates.
        /// </summary>
        public bool Visible {
            get { return !_dto.IsTemplate; }
        }

        /// <summary>
        /// Needs an open request and every EditStories right in the request's scope.
        /// </summary>
        public bool Enabled {
            // A closed request short-circuits the && before the scope's effective rights are
            // fetched.
            get { return _dto.AssetState < AssetState.Closed && _services.GetEffectiveRights(_dto.Scope).HasAll(_rights); }
        }

        public string Href {
            // EscapeDataString keeps the JSON's quotes, braces and & inside one query value; for
            // example {"a":1} becomes %7B%22a%22%3A1%7D.
            get { return "contextmodal:" + "/Widgets/Details/AddWorkitemInLightbox?Mode=Add&NewType=Story" + "&config=" + System.Uri.EscapeDataString(ModalConfig()); }
        }

        /// <summary>
        /// Same shape as the issue version, but the second button uses the "Link'Ok'Close'Request"
        /// label key.
        /// </summary>
        private string ModalConfig() {
            var config = (new {
                title = _localizer.Resolve("Title'Story"),
                position = "CenterScreen",
                tag = "add-child-story",
                buttons = new object[] {
                    new {
                        // Array order is the button order in the JSON; Save and Cancel carry a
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
            return config.ToJsonString();
        }

        public string Tag {
            get { return "Link'Generate Story'Request"; }
        }
    }
}
