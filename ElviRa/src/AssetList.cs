using System;
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using ElviRa.Xml;

namespace ElviRa
{
    /// <summary>
    /// An ordered list of Assets.
    /// </summary>
    public class AssetList : IEnumerable<Asset>
    {
        /// <summary>
        /// A comparer that uses Oid equality for comparison.
        /// </summary>
        public static readonly IComparer OidEqualCompare = new OidEqualComparer();

        /// <summary>
        /// A comparer that uses an equality of momentless Oids.
        /// </summary>
        public static readonly IComparer OidMomentlessCompare = new OidMomentlessComparer();

        IList<Asset> _assets;
        int? _totalAvailable;
        private class OidEqualComparer : IComparer
        {
            public int Compare(Object x, Object y)
            {
                Oid oid1 = (Oid)x;
                Oid oid2 = (Oid)y;
                // Returns only 0 or -1, so these comparers test equality and cannot be used for
                // sorting.
                return (oid1 == oid2) ? 0 : -1;
            }
        }

        private class OidMomentlessComparer : IComparer
        {
            public int Compare(Object x, Object y)
            {
                Oid oid1 = (Oid)x;
                Oid oid2 = (Oid)y;
                // Equality ignores the moment, so two Oids of the same asset at different moments
                // match.
                return (oid1.Momentless == oid2.Momentless) ? 0 : -1;
            }
        }

        /// <summary>
        /// Creates a new AssetList and initializes it with no items.
        /// </summary>
        public AssetList() : this(new List<Asset>())
        { }
        
        /// <summary>
        /// Creates a new AssetList and sets the contents to the supplied items.
        /// </summary>
        /// <param name="assets">The assets to set into the list.</param>
        public AssetList(IEnumerable<Asset> assets) : this(new List<Asset>(assets))
        { }

        /// <summary>
        /// Keeps the given list without copying; the public constructors always pass a new List, so
        /// callers cannot share storage.
        /// </summary>
        private AssetList(IList<Asset> assets)
        {
            _assets = assets;
        }

        /// <summary>
        /// Returns a new Asset list that contains all of the identical assets, hierarchically speaking.
        /// </summary>
        /// <returns>An AssetList that is identical to the current structure.</returns>
        public AssetList Clone()
        {
        	// Shallow copy: the list is new but holds the same Asset instances, so changing an
        	// asset affects both lists.
        	return new AssetList(new List<Asset>(_assets));
        }

        /// <summary>
        /// Returns the number of items currently in the list.
        /// </summary>
        public int Count
        {
            get
            {
                return _assets.Count;
            }
        }

        /// <summary>
        /// Adds an asset to the end of the list.
        /// </summary>
        /// <param name="asset">The asset to add.</param>
        public void Add(Asset asset)
        {
            _assets.Add(asset);
        }

        /// <summary>
        /// Clears the current list.
        /// </summary>
        public void Clear()
        {
            _assets.Clear();
        }
        
        /// <summary>
        /// Returns true if this list contains an Asset with the specified OID value.
        /// </summary>
        /// <param name="oid">The OID to check for existence.</param>
        /// <returns>True if the OID is found within the list.  False otherwise.</returns>
        public bool Contains(Oid oid)
        {
            return this.IndexOf(oid) >= 0;
        }

        /// <summary>
        /// Returns true if this list contains the specified asset.
        /// </summary>
        /// <param name="asset">The asset to check for existence.</param>
        /// <returns>True if the asset is found within the list.  False otherwise.</returns>
        public bool Contains(Asset asset)
        {
            return this.Contains(asset.Oid);
        }

        private int IndexOf(Oid oid, IComparer cmp)
        {
            // Linear scan returning the first match, so with duplicates the earliest index wins.
            for (int i=0; i<this.Count; i++)
            {
                if (cmp.Compare(this[i].Oid, oid) == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of the item in the list.
        /// </summary>
        /// <param name="oid">The OID to locate an asset for in the list.</param>
        /// <returns>The index of the item if found.  -1 otherwise.</returns>
        public int IndexOf(Oid oid)
        {
            return this.IndexOf(oid, OidEqualCompare);
        }

        /// <summary>
        /// Returns the index of the item in the list.
        /// </summary>
        /// <param name="asset">The asset to locate within the list.</param>
        /// <param name="cmp">What comparer to use for comparsion</param>
        /// <returns>The index of the item if found.  -1 otherwise.</returns>
        public int IndexOf(Asset asset, IComparer cmp)
        {
            return this.IndexOf(asset.Oid, cmp);
        }

        /// <summary>
        /// Returns the index of the item in the list.
        /// </summary>
        /// <param name="asset">The asset to locate within the list.</param>
        /// <returns>The index of the item if found.  -1 otherwise.</returns>
        public int IndexOf(Asset asset)
        {
            return this.IndexOf(asset.Oid);
        }

        /// <summary>
        /// Accessor/Setter for the current list.
        /// </summary>
        /// <param name="index">The index to access the list with.</param>
        /// <returns>The asset.</returns>
        public Asset this[int index]
        {
            get
            {
                return _assets[index];
            }
            set
            {
                _assets[index] = value;
            }
        }

        /// <summary>
        /// Accessor/Setter for the current list.
        /// </summary>
        /// <param name="index">The index to access the list with.</param>
        /// <returns>The asset.</returns>
        public Asset this[Oid index]
        {
            get
            {
                int idx = IndexOf(index);
                // Returns null, not an exception, when no asset has the Oid.
                if (idx != -1) return this[idx];
                else return null;
            }
        }

        /// <summary>
        /// Inserts an asset into the list.
        /// </summary>
        /// <param name="index">Where to insert next.</param>
        /// <param name="asset">What asset to insert.</param>
        public void Insert(int index, Asset asset)
        {
            _assets.Insert(index, asset);
        }

        /// <summary>
        /// Returns the enumerator for the current list.
        /// </summary>
        /// <returns>An Enumerator.</returns>
        public IEnumerator<Asset> GetEnumerator()
        {
            return _assets.GetEnumerator();
        }

        /// <summary>
        /// Accepts the changes for all assets in this list.
        /// </summary>
        public void AcceptChanges()
        {
            foreach (Asset asset in this)
            {
                asset.AcceptChanges();
            }
        }

        /// <summary>
        /// Serializes the asset list to Xml on an XmlWriter.
        /// </summary>
        /// <param name="writer">The XmlWriter to serialize to.</param>
        public void ToXml(XmlWriter writer)
        {
            foreach (Asset curasset in this)
            {
                writer.WriteStartElement("Asset");
                curasset.ToXml(writer);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Returns an XmlNode containing the XML representation of the asset list.
        /// </summary>
        /// <returns>An XmlNode representing the asset list.</returns>
        public XmlNode ToXml()
        {
            XmlDocument doc = new XmlDocument();
            XmlWriter writer = new ElviRa.Xml.XmlNodeWriter(doc, false);
            writer.WriteStartElement("AssetList");
            this.ToXml(writer);
            writer.WriteEndElement();
            return doc.DocumentElement;
        }

        /// <summary>
        /// Returns an AssetList from an Xml string.
        /// </summary>
        /// <param name="xml">The XML to convert.</param>
        /// <param name="svc">The service to use for name resolution.</param>
        /// <returns>An Asset list.</returns>
        public static AssetList FromXml(string xml, INameResolver svc)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return AssetList.FromXml(doc.DocumentElement, svc);
        }

        /// <summary>
        /// Returns an AssetList from an Xml node.
        /// </summary>
        /// <param name="node">The XML Node to convert.</param>
        /// <param name="svc">The service to use for name resolution.</param>
        /// <returns>An Asset list.</returns>
        public static AssetList FromXml(XmlNode node, INameResolver svc)
        {
            AssetList returnList = new AssetList();
            // Every child node is parsed as an Asset, so text or comment nodes between elements
            // fail with missing attributes.
            foreach (XmlNode curnode in node.ChildNodes)
            {
                Asset asset = Asset.FromXml(curnode, svc);
                returnList.Add(asset);
            }
            return returnList;
        }

        /// <summary>
        /// Recurses an Asset tree and performs an operation against each node.
        /// </summary>
        /// <param name="method">The method to perform for each node.  Takes Asset, Parent Asset, depth level.</param>
        public void Recurse(Action<Asset,Asset,int> method)
        {
            this.Recurse(method, null, 0);
        }

        private void Recurse(Action<Asset,Asset,int> method, Asset parent, int depth)
        {
            foreach (Asset child in this)
            {
                // Pre-order: a node is visited before its children, and depth starts at 0 for this
                // list's items.
                method(child, parent, depth);
                if (child.Children != null)
                    child.Children.Recurse(method, child, depth + 1);
            }
        }

        /// <summary>
        /// Flattens the hierarchly of this AssetList into a single-level AssetList.
        /// </summary>
        /// <returns>A flattened AssetList.</returns>
        /// <example>
        /// AssetList allcent = myalllist.Flatten();
        /// foreach (Asset curitem in allcent)
        /// {
        ///     Console.WriteLine(curitem.Oid.Token);
        /// }
        /// </example>
        public AssetList Flatten()
        {
        	AssetList result = new AssetList();
        	Recurse((asset, parent, i) => result.Add(asset));
        	return result;
        }

        /// <summary>
        /// Returns a collection of OIDs in this AssetList as an OidCollection.
        /// </summary>
        /// <returns>An OIDCollection.</returns>
        public OidCollection AsOidCollection()
        {
        	var result = new OidCollection();
        	foreach(var item in this) 
        	{
        		result.Add(item.Oid);
        	}
        	return result;
        }

        /// <summary>
        /// Returns the depth at the deepest portion of the tree.
        /// </summary>
        public int Depth
        {
            get
            {
                // A flat list reports 1, and an empty list reports 1 as well.
                int totaldepth = 1;
                int localdepth = -1;
                foreach (Asset curAsset in this)
                {
                    if (curAsset.Children != null)
                        localdepth = curAsset.Children.Depth + 1;
                    if (localdepth > totaldepth)
                        totaldepth = localdepth;
                }
                return totaldepth;
            }
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Returns the total number of assets available (this is different than
        /// the total number in this particular query result.
        /// </summary>
        public int TotalAvailable
        {
            get 
            {
                // Without an explicit total this falls back to the count in the list; setting it
                // does not change Count.
                return _totalAvailable ?? _assets.Count;
            }
            set 
            {
                _totalAvailable = value;
            }
        }
    }
}
