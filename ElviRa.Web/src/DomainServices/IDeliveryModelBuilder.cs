namespace ElviRa.Web.DomainServices {
	/// <summary>
	/// Model builder for the detail pages of deliveries.
	/// </summary>
	public interface IDeliveryModelBuilder : IModelBuilder {
	}
}
