namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of UserSettings, like IMenu and IMenuItem for theirs. UserSettings adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IUserSettings {
	}
}
