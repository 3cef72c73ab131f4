/*
 * Records a member's visibility choice for an attribute on an asset, using the visible flag.
 */
using ElviRa.Web.Config;

namespace ElviRa.Web.DomainServices {
	public interface IFieldVisiblityActivityLogger {
		void SaveActivity(Oid memberOid, Oid assetOid, IAttributeDefinition attributeDef, bool visible);
	}
}
