namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ActionItem, like IMenu and IMenuItem for theirs. ActionItem adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IActionItem {
	}
}
