namespace ElviRa.Web.Visibility {
	/// <summary>
	/// An ambit for one scope ID, which may be null; it then compares equal to the global ambit.
	/// </summary>
	public class ScopeAmbit : SingleScopeAmbit {
		public ScopeAmbit(int? scopeID) {
			_scopeID = scopeID;
		}
		readonly int? _scopeID;
		protected override int? ScopeID { get { return _scopeID; } }
	}
}
