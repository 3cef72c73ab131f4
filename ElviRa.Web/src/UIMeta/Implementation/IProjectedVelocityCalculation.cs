namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ProjectedVelocityCalculation, like IMenu and IMenuItem for theirs. ProjectedVelocityCalculation adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IProjectedVelocityCalculation {
	}
}
