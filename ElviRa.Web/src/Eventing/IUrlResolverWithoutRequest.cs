namespace ElviRa.Web.Eventing {
	/// <summary>
	/// Defines an interface for resolving urls for services that do not have access to an HttpRequest
	/// object when they need to resolve urls to emit in emails.
	/// </summary>
	public interface IUrlResolverWithoutRequest {
		/// <summary>
		/// Used when no HTTP request exists, so URLs are built from route names and route values.
		/// </summary>
		string AssetPermalinkBaseUrl { get; }

		string MvcActionUrl(string actionName, string controllerName, object routeValues);

		string MvcRouteUrl(string routeName, object routeValues);

		string HttpRouteUrl(string routeName, object routeValues);
	}
}
