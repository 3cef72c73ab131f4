namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ConfigureIdeasSiteDesignHeader, like IMenu and IMenuItem for theirs. ConfigureIdeasSiteDesignHeader adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IConfigureIdeasSiteDesignHeader {
	}
}
