namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of AddChildWorkitemFromEpicDetailAction, like IMenu and IMenuItem for theirs. AddChildWorkitemFromEpicDetailAction adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IAddChildWorkitemFromEpicDetailAction {
	}
}
