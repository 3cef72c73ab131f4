namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ActionMenu, like IMenu and IMenuItem for theirs. ActionMenu adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IActionMenu {
	}
}
