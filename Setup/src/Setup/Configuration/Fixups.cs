/*
 * Fixups for one file: the file name from the required "file" attribute and the direct Fixup
 * children in document order. They are exposed through ICollection by delegating to the list.
 */
using System;
using System.Collections;
using System.Xml;
namespace Setup.Configuration {
	class Fixups : ICollection {
		public string Filename;
		private readonly ArrayList _fixups = new ArrayList();

		public Fixups(XmlNode fixupsnode) {
			this.Filename = fixupsnode.Attributes["file"].Value;

			// Other child elements are ignored.
			foreach(XmlNode node in fixupsnode.ChildNodes) {
				if(node.LocalName == "Fixup") {
					_fixups.Add(new Fixup(node));
				}
			}
		}

		#region ICollection Members
		public int Count {
			get { return this._fixups.Count; }
		}

		public object SyncRoot {
			get { return this._fixups.SyncRoot; }
		}

		public bool IsSynchronized {
			get { return this._fixups.IsSynchronized; }
		}

		public void CopyTo(Array array, int index) {
			this._fixups.CopyTo(array, index);
		}
		#endregion

		#region IEnumerable Members
		public IEnumerator GetEnumerator() {
			return this._fixups.GetEnumerator();
		}
		#endregion
	}
}
