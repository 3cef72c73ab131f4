/*
 * Keeps assets in memory by OID token, merging repeated stores of the same OID so attributes
 * accumulate across loads. Store walks each asset and then its children recursively. Lookup
 * returns a cached asset only when it already carries every attribute in the requested selection.
 */
using System.Collections;

using ElviRa;

namespace ElviRa.Web.Util {
    public class AssetCache {
        private Hashtable _list;

        public AssetCache() {
            _list = new Hashtable();
        }

        public void Store( AssetList assets) {
            foreach( Asset a in assets) {
                Store( a);
            }
        }

        public void Store( Asset asset) {
            Asset curr = _list[ asset.Oid.Token] as Asset;
            if ( curr != null) {
                // The cached copy goes first, so when both carry a definition the cached value
                // wins; the incoming asset only adds attributes not yet cached.
                curr = Merge( curr, asset);
                _list[ asset.Oid.Token] = curr;
            } else {
                _list.Add( asset.Oid.Token, asset);
            }

            if( asset.Children != null) {
                this.Store( asset.Children);
            }
        }

        public static Asset Merge( Asset a, Asset b) {
            Asset ret = new StandardAsset( a.Oid);
            SetAttributes( a.Attributes, ret);
            SetAttributes( b.Attributes, ret);
            ret.AcceptChanges();
            return ret;
        }

        private static void SetAttributes(System.Collections.IEnumerable attribs, Asset ret) {
            // A definition already on the target is skipped, so the first source to supply it
            // keeps it; multivalue attributes load each value separately.
            foreach( IAttribute cur in attribs) {
                IAttribute test = ret.GetAttribute( cur.Definition);
                if( test == null) {
                    if( cur.Definition.IsMultivalue) {
                        foreach( object val in cur.Values) {
                            ret.LoadAttribute( cur.Definition, val);
                        }
                    } else {
                        ret.LoadAttribute( cur.Definition, cur.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Lookup a cached asset by OID.  Checks that the data selection contains all the needed
        /// attributes before returning the cached asset.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="sel"></param>
        /// <returns></returns>
        public Asset Lookup( Oid o, AttributeSelection sel) {
            Asset ret = _list[ o.Token] as Asset;
            if( ret == null) {
                // Not in cache
                return null;
            }
            // One missing attribute makes the whole lookup a miss and the caller gets null; an
            // empty selection returns whatever is cached.
            foreach( IAttributeDefinition cur in sel) {
                if( ret.GetAttribute( cur) == null) {
                    // Not in cache with all the data the requester needs...
                    ret = null;
                    break;
                }
            }
            return ret;
        }

        public void Dump( Asset a) {
            // Do Nothing
        }
    }
}
