using System.Xml;

namespace ElviRa.Morpheus.Setup.Utility
{
	/// <summary>
	/// Builds an object from an XML element.
	/// </summary>
	public interface IDictionaryFactory
	{
		object Create(XmlElement element);
	}
}
