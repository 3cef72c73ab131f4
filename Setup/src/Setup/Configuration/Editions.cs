/*
 * Holds the Edition elements of a configuration section whose product matches
 * EnterpriseSetupBase.NewProduct.Name, with lookup by position or by key.
 */
using System;
using System.Collections;
using System.Xml;
namespace Setup.Configuration {
	class Editions : ICollection {
		private ArrayList _editions = new ArrayList();

		public Editions(XmlNode editionsnode) {
			foreach(XmlNode node in editionsnode) {
				if(node.LocalName == "Edition") {
					Edition edition = new Edition(node);
					// Filtering happens while parsing, so NewProduct must be set before this
					// section is first read.
					if(EnterpriseSetupBase.NewProduct.Name == edition.Product) {
						_editions.Add(edition);
					}
				}
			}
		}

		#region ICollection Members
		public int Count {
			get { return this._editions.Count; }
		}

		public object SyncRoot {
			get { return this._editions.SyncRoot; }
		}

		public bool IsSynchronized {
			get { return this._editions.IsSynchronized; }
		}

		public void CopyTo(Array array, int index) {
			this._editions.CopyTo(array, index);
		}
		#endregion

		#region IEnumerable Members
		public IEnumerator GetEnumerator() {
			return this._editions.GetEnumerator();
		}
		#endregion

		public Edition this[int index] {
			// An out-of-range index throws from the ArrayList.
			get { return (Edition) this._editions[index]; }
		}

		public Edition this[string key] {
			get {
				// Linear search that returns the first edition with a matching key, or null when
				// none match.
				foreach(Edition edition in this._editions) {
					if(edition.Key == key)
						return edition;
				}
				return null;
			}
		}
	}
}
