/*
 * Section handler that ignores parent and context and builds an Editions collection from the
 * section XML.
 */
using System.Configuration;
using System.Xml;

namespace Setup.Configuration {
	public class EditionsConfigurationHandler : IConfigurationSectionHandler {
		#region IConfigurationSectionHandler Members
		public object Create(object parent, object configContext, XmlNode section) {
			return new Editions(section);
		}
		#endregion
	}
}
