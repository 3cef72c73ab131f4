/*
 * Builds a SupportedVersion from an XML element's child elements, where Version and Display are
 * read directly and Info, Warning and Error fall back to null.
 */
using System;
using System.Xml;
using ElviRa.Utility;

namespace ElviRa.Setup.Configuration
{
	public class SupportedVersionFactory : IDictionaryFactory
	{
		public object Create(XmlElement element)
		{
			// The Version text must parse as a System.Version, such as 2.1.0, or the constructor
			// throws.
			Version version = new Version(ReadProperty(element, "Version"));
			string display = ReadProperty(element, "Display");
			string info = ReadProperty(element, "Info", null);
			string warning = ReadProperty(element, "Warning", null);
			string error = ReadProperty(element, "Error", null);
			return new SupportedVersion(version, display, info, warning, error);
		}

		static string ReadProperty(XmlElement element, string key)
		{
			return element.SelectSingleNode(key).InnerText;
		}

		static string ReadProperty(XmlElement element, string key, string def)
		{
			XmlElement prop = element.SelectSingleNode(key) as XmlElement;
			string value = prop != null ? prop.InnerText : null;
			// A missing child and empty text both give the default, so an empty Info element
			// counts as no Info.
			return value == null || value == string.Empty ? def : value;
		}
	}
}
