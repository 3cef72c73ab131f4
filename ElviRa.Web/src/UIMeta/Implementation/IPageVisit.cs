namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of PageVisit, like IMenu and IMenuItem for theirs. PageVisit adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IPageVisit {
	}
}
