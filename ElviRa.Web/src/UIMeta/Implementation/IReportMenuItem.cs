namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ReportMenuItem, like IMenu and IMenuItem for theirs. ReportMenuItem adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IReportMenuItem {
	}
}
