namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of PendingFilter, like IMenu and IMenuItem for theirs. PendingFilter adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IPendingFilter {
	}
}
