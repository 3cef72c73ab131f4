/*
 * Returns the list of links for an oid token.
 */
using System.Collections.Generic;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices {
	public interface ILinkService {
		IList<Link> GetLinks(string oidToken);
	}
}
