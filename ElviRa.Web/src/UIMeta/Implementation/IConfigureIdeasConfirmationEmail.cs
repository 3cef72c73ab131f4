namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ConfigureIdeasConfirmationEmail, like IMenu and IMenuItem for theirs. ConfigureIdeasConfirmationEmail adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IConfigureIdeasConfirmationEmail {
	}
}
