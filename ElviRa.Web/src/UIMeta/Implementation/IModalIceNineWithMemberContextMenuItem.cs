namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ModalIceNineWithMemberContextMenuItem, like IMenu and IMenuItem for theirs. ModalIceNineWithMemberContextMenuItem adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IModalIceNineWithMemberContextMenuItem {
	}
}
