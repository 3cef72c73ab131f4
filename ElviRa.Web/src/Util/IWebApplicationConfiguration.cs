/*
 * Adds physical and virtual path lookups, the static content virtual path and the SVG bundle to
 * IWebApplicationProperties.
 */
namespace ElviRa.Web.Util
{
	public interface IWebApplicationConfiguration : IWebApplicationProperties
	{
		string ApplicationPhysicalPath { get; }

		string GetPhysicalPathOf(string relativePath);

		string StaticContentVirtualPath { get; }

		string MapPath(string virtualPath);

		string SvgBundle { get; }
	}
}
