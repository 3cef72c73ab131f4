/*
 * Grant store contract: list grants by owner, create one from an application, type, token and
 * owner, revoke by oid, and look one up by its token.
 */
using System.Collections.Generic;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices {
	public interface IGrantService {
		IList<Grant> GetGrantsByOwner(string oidToken);
		string CreateGrant(string applicationOidToken, string type, string token, string ownerOidToken);
		void RevokeGrant(string oidToken);
		Grant GetGrantByToken(string token);
	}
}
