namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of NewDashboardEntity, like IMenu and IMenuItem for theirs. NewDashboardEntity adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface INewDashboardEntity {
	}
}
