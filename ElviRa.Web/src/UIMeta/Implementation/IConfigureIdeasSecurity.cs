namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ConfigureIdeasSecurity, like IMenu and IMenuItem for theirs. ConfigureIdeasSecurity adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IConfigureIdeasSecurity {
	}
}
