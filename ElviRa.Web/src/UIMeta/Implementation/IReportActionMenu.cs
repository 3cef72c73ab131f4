namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ReportActionMenu, like IMenu and IMenuItem for theirs. ReportActionMenu adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IReportActionMenu {
	}
}
