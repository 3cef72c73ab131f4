namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of RemainingEstimateCalculation, like IMenu and IMenuItem for theirs. RemainingEstimateCalculation adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IRemainingEstimateCalculation {
	}
}
