namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of MemberMenu, like IMenu and IMenuItem for theirs. MemberMenu adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IMemberMenu {
	}
}
