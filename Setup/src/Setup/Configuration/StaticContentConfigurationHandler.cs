/*
 * Section handler that ignores parent and context and builds a StaticContent object from the
 * section XML.
 */
using System.Configuration;
using System.Xml;
namespace Setup.Configuration {
	public class StaticContentConfigurationHandler : IConfigurationSectionHandler {
		#region IConfigurationSectionHandler Members

		public object Create(object parent, object configContext, XmlNode section) {
			return new StaticContent(section);
		}
		#endregion
	}
}
