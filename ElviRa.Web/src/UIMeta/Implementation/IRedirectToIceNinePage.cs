namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of RedirectToIceNinePage, like IMenu and IMenuItem for theirs. RedirectToIceNinePage adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IRedirectToIceNinePage {
	}
}
