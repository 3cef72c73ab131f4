namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ConfigureIdeasForgotPasswordEmail, like IMenu and IMenuItem for theirs. ConfigureIdeasForgotPasswordEmail adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IConfigureIdeasForgotPasswordEmail {
	}
}
