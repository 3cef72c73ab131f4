namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of DefaultPageLayout, like IMenu and IMenuItem for theirs. DefaultPageLayout adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IDefaultPageLayout {
	}
}
