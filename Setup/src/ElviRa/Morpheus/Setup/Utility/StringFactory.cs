/*
 * Fills a non-generic dictionary from the entry/key/value children of an XML element. The key and
 * value factories come from type names given in the element's attributes, and default to
 * StringFactory, which returns an element's inner text.
 */
using System.Xml;

namespace ElviRa.Morpheus.Setup.Utility {
	public class StringFactory : IDictionaryFactory {
		public object Create(XmlElement element) {
			return element.InnerText;
		}
	}

	public class DictionaryLoader {
		public static void LoadElement(XmlElement element, System.Collections.IDictionary dict) {
			var keyfactorytype = element.GetAttribute("keyfactorytype");
			var valuefactorytype = element.GetAttribute("valuefactorytype");

			IDictionaryFactory keyfactory;
			if (string.IsNullOrEmpty(keyfactorytype)) {
				keyfactory = new StringFactory();
			} else {
				// Type.GetType returns null for a name it cannot resolve, and CreateInstance then
				// throws.
				keyfactory = (IDictionaryFactory)System.Activator.CreateInstance(System.Type.GetType(keyfactorytype));
			}

			IDictionaryFactory valuefactory;
			if (string.IsNullOrEmpty(valuefactorytype)) {
				valuefactory = new StringFactory();
			} else {
				valuefactory = (IDictionaryFactory)System.Activator.CreateInstance(System.Type.GetType(valuefactorytype));
			}

			LoadDictionary(element, dict, keyfactory, valuefactory);
		}

		private static void LoadDictionary(XmlElement element, System.Collections.IDictionary dict, IDictionaryFactory keyfactory, IDictionaryFactory valuefactory) {
			var entryNodes = element.SelectNodes("entry");
			foreach(XmlElement entryNode in entryNodes) {
				// A missing key or value element passes null to the factory, and StringFactory
				// then throws on it.
				var key = keyfactory.Create((XmlElement)entryNode.SelectSingleNode("key"));
				var value = valuefactory.Create((XmlElement) entryNode.SelectSingleNode("value"));

				dict.Add(key, value);
			}
		}
	}
}
