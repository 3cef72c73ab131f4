namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of MemberDetailsLink, like IMenu and IMenuItem for theirs. MemberDetailsLink adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IMemberDetailsLink {
	}
}
