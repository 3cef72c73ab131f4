namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of DropdownFilterTerm, like IMenu and IMenuItem for theirs. DropdownFilterTerm adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IDropdownFilterTerm {
	}
}
