namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ProjectedVelocityCalculationCustomization, like IMenu and IMenuItem for theirs. ProjectedVelocityCalculationCustomization adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IProjectedVelocityCalculationCustomization {
	}
}
