namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ReleaseForecastEntryCalculation, like IMenu and IMenuItem for theirs. ReleaseForecastEntryCalculation adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IReleaseForecastEntryCalculation {
	}
}
