namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ConfigureSMTP, like IMenu and IMenuItem for theirs. ConfigureSMTP adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IConfigureSMTP {
	}
}
