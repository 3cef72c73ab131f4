namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of SwitchMenu, like IMenu and IMenuItem for theirs. SwitchMenu adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface ISwitchMenu {
	}
}
