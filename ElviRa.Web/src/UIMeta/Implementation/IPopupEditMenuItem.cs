namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of PopupEditMenuItem, like IMenu and IMenuItem for theirs. PopupEditMenuItem adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IPopupEditMenuItem {
	}
}
