namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ConfigureIdeasSiteDesignFooter, like IMenu and IMenuItem for theirs. ConfigureIdeasSiteDesignFooter adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IConfigureIdeasSiteDesignFooter {
	}
}
