/*
 * Builds the timesheet member state for the logged-in user. The result holds that user's Oid token
 * and the dictionary of members that ITimesheetService.ManagedMembersAndSelf returns for them. The
 * view model types below carry this data as plain string properties.
 */
using System.Collections.Generic;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.ModelBuilders.Timesheets {
    public class MemberDomainStateViewModelBuilder : IBuildAViewModel<Oid, MemberDomainStateViewModel> {
        private readonly ITimesheetService _service;

        public MemberDomainStateViewModelBuilder(ITimesheetService service) {
            _service = service;
        }

        public MemberDomainStateViewModel Build(Oid input) {
            // The result is built from the current login rather than from the Oid passed in.
            var loggedInMemberOid = Security.LoggedInUser;

            return new MemberDomainStateViewModel {
                loggedInMemberOidToken = loggedInMemberOid.Token,
                members = _service.ManagedMembersAndSelf(loggedInMemberOid)
            };
        }
    }

    public class MemberDomainStateViewModel {
        public string loggedInMemberOidToken { get; set; }
        /// <summary>
        /// Each entry maps a string key to one member's avatar, name and manager details as
        /// supplied by the timesheet service.
        /// </summary>
        public IDictionary<string, MemberAvatarViewModel> members { get; set; }
    }

    public class MemberAvatarViewModel {
        public string oidToken { get; set; }
        public string avatarOidToken { get; set; }
        public string avatarUrl { get; set; }
        public string name { get; set; }
        public string manager { get; set; }
    }
}
