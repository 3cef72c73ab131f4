namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ConfigureInnovations, like IMenu and IMenuItem for theirs. ConfigureInnovations adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IConfigureInnovations {
	}
}
