namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of IceNineMenuItem, like IMenu and IMenuItem for theirs. IceNineMenuItem adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IIceNineMenuItem {
	}
}
