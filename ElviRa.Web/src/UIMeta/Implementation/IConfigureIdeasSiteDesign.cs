namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ConfigureIdeasSiteDesign, like IMenu and IMenuItem for theirs. ConfigureIdeasSiteDesign adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IConfigureIdeasSiteDesign {
	}
}
