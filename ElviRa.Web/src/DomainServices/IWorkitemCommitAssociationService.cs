/*
 * Associates a set of oids with a target oid and returns an MVC ActionResult.
 */
using System.Web.Mvc;

namespace ElviRa.Web.DomainServices {
	public interface IWorkitemCommitAssociationService {
		ActionResult Associate(Oid oidOfTarget, OidCollection oidsToMove);
	}
}
