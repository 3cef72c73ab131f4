/*
 * Returns the status assets for a team Oid.
 */
using System.Collections.Generic;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices {
	public interface IRetrieveTeamStatuses {
		IEnumerable<Asset> Retrieve(Oid team);
	}
}
