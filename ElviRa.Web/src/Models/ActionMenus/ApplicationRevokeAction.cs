/*
 * Revoke action for an application, rendered as an MVC operation link. It is enabled whenever the
 * application is not already revoked, whether public or not. As with promote, the constructor
 * attaches the ConfirmRevoke URL from the Application controller, a locked-modal flag and a
 * gadget-refresh flag as data attributes.
 */
using System.Collections.Generic;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Models.ActionMenus {
    public class ApplicationRevokeAction : MutateableActionItem {
        private readonly ApplicationActionMenuDto _dto;
        private readonly IUrlHelper _urlHelper;

        public ApplicationRevokeAction(ApplicationActionMenuDto dto, IUrlHelper urlHelper) {
            _dto = dto;
            _urlHelper = urlHelper;
            // The confirm URL is resolved here, once per action instance.
            ModifyElement(elem => elem.MergeAttributes(new Dictionary<string, string> {
                {"data-url", _urlHelper.Action("ConfirmRevoke", "Application")},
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
            get { return !_dto.IsRevoked; }
        }

        public override string Href
        {
            get { return "mvcoperation:Application.Revoke"; }
        }

        public override string Tag
        {
            get { return "Link'Revoke'Application"; }
        }
    }
}
