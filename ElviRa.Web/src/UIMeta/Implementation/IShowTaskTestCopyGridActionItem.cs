namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ShowTaskTestCopyGridActionItem, like IMenu and IMenuItem for theirs. ShowTaskTestCopyGridActionItem adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IShowTaskTestCopyGridActionItem {
	}
}
