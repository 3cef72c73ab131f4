/*
 * Parses one Edition XML element into its four attributes and its Fixups children, and exposes
 * those Fixups as a collection.
 */
using System;
using System.Collections;
using System.Xml;
namespace Setup.Configuration {
	class Edition : ICollection {
		public readonly string Name;
		public readonly string Key;
		public readonly string Product;
		public readonly string ToolTip;
		private readonly ArrayList _fixupslist = new ArrayList();

		public Edition(XmlNode editionnode) {
			// All four attributes are required, since a missing one makes the indexer return null
			// and the Value read throw.
			Name = editionnode.Attributes["name"].Value;
			Key = editionnode.Attributes["key"].Value;
			Product = editionnode.Attributes["product"].Value;
			ToolTip = editionnode.Attributes["tooltip"].Value;
			foreach(XmlNode node in editionnode.ChildNodes) {
				// Only direct children are scanned, and LocalName ignores any namespace prefix.
				if(node.LocalName == "Fixups") {
					_fixupslist.Add(new Fixups(node));
				}
			}
		}

		#region ICollection Members
		/// <summary>
		/// Count, SyncRoot, IsSynchronized, CopyTo and GetEnumerator all delegate to the list of
		/// Fixups.
		/// </summary>
		public int Count {
			get { return this._fixupslist.Count; }
		}

		public object SyncRoot {
			get { return this._fixupslist.SyncRoot; }
		}

		public bool IsSynchronized {
			get { return this._fixupslist.IsSynchronized; }
		}

		public void CopyTo(Array array, int index) {
			this._fixupslist.CopyTo(array, index);
		}
		#endregion

		#region IEnumerable Members
		public IEnumerator GetEnumerator() {
			return this._fixupslist.GetEnumerator();
		}
		#endregion
	}
}
