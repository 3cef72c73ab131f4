namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of Page, like IMenu and IMenuItem for theirs. Page adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IPage {
	}
}
