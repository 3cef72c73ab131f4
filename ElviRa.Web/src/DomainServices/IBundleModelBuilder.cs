namespace ElviRa.Web.DomainServices {
	/// <summary>
	/// Model builder for the detail pages of bundles.
	/// </summary>
	public interface IBundleModelBuilder : IModelBuilder {
	}
}
