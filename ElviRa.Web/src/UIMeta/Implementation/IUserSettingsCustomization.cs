namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of UserSettingsCustomization, like IMenu and IMenuItem for theirs. UserSettingsCustomization adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IUserSettingsCustomization {
	}
}
