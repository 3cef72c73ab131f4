namespace ElviRa.Web.DomainServices {
	/// <summary>
	/// Model builder for the detail pages of regression suites.
	/// </summary>
	public interface IRegressionSuiteModelBuilder : IModelBuilder {
	}
}
