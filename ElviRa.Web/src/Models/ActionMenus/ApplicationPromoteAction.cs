/*
 * Promote action for an application, rendered as an MVC operation link. It is enabled only when
 * the application is neither revoked nor already public. The constructor attaches three data
 * attributes to the element: the ConfirmPromote URL on the Application controller, a locked-modal
 * flag and a gadget-refresh flag.
 */
using System.Collections.Generic;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Models.ActionMenus {
    public class ApplicationPromoteAction : MutateableActionItem {
        private readonly ApplicationActionMenuDto _dto;
        private readonly IUrlHelper _urlHelper;

        public ApplicationPromoteAction(ApplicationActionMenuDto dto, IUrlHelper urlHelper) {
            _dto = dto;
            _urlHelper = urlHelper;
            // The confirm URL is computed once here, when the action is constructed, not on each
            // render.
            ModifyElement(elem => elem.MergeAttributes(new Dictionary<string, string> {
                {"data-url", _urlHelper.Action("ConfirmPromote", "Application")},
                {"data-modal-locked", "true"},
                {"data-refresh-gadget", "true"}}
                , true
                ));
        }

        public override bool Visible
        {
            get { return true; }
        }

        public override bool Enabled
        {
            get { return (!_dto.IsRevoked && !_dto.IsPublic); }
        }

        public override string Href
        {
            get { return "mvcoperation:Application.Promote"; }
        }

        public override string Tag
        {
            get { return "Link'Promote'Application"; }
        }
    }
}
