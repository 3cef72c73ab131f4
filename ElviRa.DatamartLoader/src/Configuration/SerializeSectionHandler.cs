/*
 * Turns a configuration file section into an instance of T by running XmlSerializer over the
 * section's XML node.
 */
using System.Configuration;
using System.Xml;
using System.Xml.Serialization;

namespace ElviRa.Morpheus.Configuration
{
	public class SerializeSectionHandler<T> : IConfigurationSectionHandler where T : class
	{
		public object Create(object parent, object configContext, XmlNode section)
		{
			var serializer = new XmlSerializer(typeof(T));
			return serializer.Deserialize(new XmlNodeReader(section));
		}
	}
}
