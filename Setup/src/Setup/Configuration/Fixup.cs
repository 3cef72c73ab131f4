/*
 * One fixup, made of an XPath and the value to write there, both read from required attributes.
 */
using System.Xml;
namespace Setup.Configuration {
	class Fixup {
		public readonly string XPath;
		public readonly string Value;

		public Fixup(XmlNode fixupnode) {
			XPath = fixupnode.Attributes["xpath"].Value;
			Value = fixupnode.Attributes["value"].Value;
		}
	}
}
