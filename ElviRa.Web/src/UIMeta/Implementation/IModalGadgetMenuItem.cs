namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ModalGadgetMenuItem, like IMenu and IMenuItem for theirs. ModalGadgetMenuItem adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IModalGadgetMenuItem {
	}
}
