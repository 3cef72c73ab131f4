namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ConfigureQuickActions, like IMenu and IMenuItem for theirs. ConfigureQuickActions adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IConfigureQuickActions {
	}
}
