namespace ElviRa.Web {
	/// <summary>
	/// An enumeration of all known client login results in ElviRa.
	/// Used internally to control the login process flow.
	/// </summary>
	public enum AuthResult { Authenticated, Unrecognized }
}
