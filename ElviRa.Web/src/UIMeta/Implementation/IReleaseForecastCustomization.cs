namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ReleaseForecastCustomization, like IMenu and IMenuItem for theirs. ReleaseForecastCustomization adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IReleaseForecastCustomization {
	}
}
