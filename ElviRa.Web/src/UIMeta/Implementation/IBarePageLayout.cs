namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of BarePageLayout, like IMenu and IMenuItem for theirs. BarePageLayout adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IBarePageLayout {
	}
}
