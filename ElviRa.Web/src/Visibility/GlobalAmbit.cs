/*
 * A singleton ambit with no scope, so every callback receives a null scope ID.
 */
namespace ElviRa.Web.Visibility {
	public class GlobalAmbit : SingleScopeAmbit {
		public static readonly GlobalAmbit Default = new GlobalAmbit();
		GlobalAmbit() {}
		protected override int? ScopeID { get { return null; } }
	}
}
