namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of QuickAddActionItem, like IMenu and IMenuItem for theirs. QuickAddActionItem adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IQuickAddActionItem {
	}
}
