namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ReleaseForecast, like IMenu and IMenuItem for theirs. ReleaseForecast adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IReleaseForecast {
	}
}
