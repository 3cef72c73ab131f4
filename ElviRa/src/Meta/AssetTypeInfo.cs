/*
 * Plain data holder with two settable string properties, both null until assigned.
 */
namespace ElviRa.Meta {
	public class AssetTypeInfo {
		public string Token { get; set; }

		public string ScopeRelation { get; set; }
	}
}
