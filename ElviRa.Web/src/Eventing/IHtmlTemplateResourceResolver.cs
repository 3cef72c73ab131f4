namespace ElviRa.Web.Eventing {
	public interface IHtmlTemplateResourceResolver {
		/// <summary>
		/// Retrieves the Url that evaluates to the location of a resource embedded in an HTML page
		/// for the given <see cref="EmbeddedResource"/> type.
		/// </summary>
		/// <returns>The Url of a resource</returns>
		string ResolveResource(EmbeddedResource resource);

		/// <summary>
		/// Tells whether resources are inlined in the page instead of linked by URL.
		/// </summary>
		bool AreResourcesInlined { get; }
		
	}
}
