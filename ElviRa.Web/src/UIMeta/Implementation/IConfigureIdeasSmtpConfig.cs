namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ConfigureIdeasSmtpConfig, like IMenu and IMenuItem for theirs. ConfigureIdeasSmtpConfig adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IConfigureIdeasSmtpConfig {
	}
}
