namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of NavigationActionItem, like IMenu and IMenuItem for theirs. NavigationActionItem adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface INavigationActionItem {
	}
}
