namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of NewReportEntity, like IMenu and IMenuItem for theirs. NewReportEntity adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface INewReportEntity {
	}
}
