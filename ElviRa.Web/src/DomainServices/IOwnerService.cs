/*
 * Searches owners and supplies an unassigned owner, both as the nested OwnerService.Member type.
 */
using System.Collections.Generic;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices {
	public interface IOwnerService {
		IEnumerable<OwnerService.Member> RetrieveOwners(string searchTerm);
		OwnerService.Member UnassignedOwner();
	}
}
