namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of NavigationFilter, like IMenu and IMenuItem for theirs. NavigationFilter adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface INavigationFilter {
	}
}
