namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of QuickAddPopupActionItem, like IMenu and IMenuItem for theirs. QuickAddPopupActionItem adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IQuickAddPopupActionItem {
	}
}
