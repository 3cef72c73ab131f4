namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of RoomsMenu, like IMenu and IMenuItem for theirs. RoomsMenu adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IRoomsMenu {
	}
}
