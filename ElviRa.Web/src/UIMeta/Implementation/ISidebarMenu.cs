namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of SidebarMenu, like IMenu and IMenuItem for theirs. SidebarMenu adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface ISidebarMenu {
	}
}
