/*
 * Read-only result that sorts input into addresses to create as members, invited members to
 * reinvite, and ignored members.
 */
using System.Collections.Generic;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices {
	public interface IClassificationResult {
		IEnumerable<string> MembersToCreate { get; }
		IEnumerable<InvitedMember> MembersToReinvite { get; }
		IEnumerable<InvitedMember> IgnoredMembers { get; }
	}
}
