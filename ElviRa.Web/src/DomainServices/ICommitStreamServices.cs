/*
 * Single-method contract that takes an Oid and returns an untyped ArrayList.
 */
using System.Collections;

namespace ElviRa.Web.DomainServices {
	public interface ICommitStreamServices {
		ArrayList GetAssetAndChildNumbers(Oid oid);
	}
}
