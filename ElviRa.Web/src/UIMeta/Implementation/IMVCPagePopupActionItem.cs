namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of MVCPagePopupActionItem, like IMenu and IMenuItem for theirs. MVCPagePopupActionItem adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IMVCPagePopupActionItem {
	}
}
