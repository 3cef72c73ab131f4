namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of MenuSpacer, like IMenu and IMenuItem for theirs. MenuSpacer adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IMenuSpacer {
	}
}
