/*
 * Timesheet state changes per member and begin date: submit, unsubmit, approve and unapprove, each
 * returning an Oid, plus manager checks and the managed members.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.ModelBuilders.Timesheets;

namespace ElviRa.Web.DomainServices {
    public interface ITimesheetService {
        /// <summary>
        /// Submit, Unsubmit and Unapprove have both Oid and oid-token overloads; Approve exists
        /// only with a token.
        /// </summary>
        Oid Submit(Oid member, DateTime beginDate);

        Oid Unsubmit(Oid member, DateTime beginDate);

        Oid Submit(string memberOidToken, DateTime beginDate);

        Oid Approve(string memberOidToken, DateTime beginDate);

        Oid Unapprove(string memberOidToken, DateTime beginDate);

        Oid Unapprove(Oid member, DateTime beginDate);

        Oid Unsubmit(string memberOidToken, DateTime beginDate);

        bool IsManager(Oid member);
		IDictionary<string, MemberAvatarViewModel> ManagedMembersAndSelf(Oid loggedInMember);
		bool HasManager(Oid memberOid);
    }
}
