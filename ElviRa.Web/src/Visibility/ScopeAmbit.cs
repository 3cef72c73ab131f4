namespace ElviRa.Web.Visibility {
	/// <summary>
	/// An ambit for one scope ID, which may be null; it then compares equal to the global ambit.
	/// </summary>
	public class ScopeAmbit : SingleScopeAmbit {
		public ScopeAmbit(int? scopeID) {
			_scopeID = scopeID;
		}
		/// <summary>
		/// A scope given by its oid; the null oid gives no scope, as for the global ambit.
		/// </summary>
		public ScopeAmbit(Oid scopeOid) : this(scopeOid.IsNull ? null : (int)scopeOid.Key) {}
		readonly int? _scopeID;
		protected override int? ScopeID { get { return _scopeID; } }
	}
}
