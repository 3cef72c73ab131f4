/*
 * Keeps a tree of pending edits in plain dictionaries. A root dictionary, taken from the page
 * dictionary under the update key or passed in directly, holds "PendingUpdates". That maps asset
 * keys to per-asset dictionaries, each with "_oidtoken", attribute values and an optional "_new"
 * dictionary of new rows; every row carries "_type", an optional "_op" and attribute values.
 * Readers walk the levels and return null or false as soon as one is missing. Writers create
 * missing levels lazily through EnsureAssetUpdates, which also publishes a newly made root into
 * the page dictionary, when there is one, so later controllers built with the same key see the
 * writes.
 */
using System.Collections;
using System.Collections.Generic;

namespace ElviRa.Web.Controls {
    internal class PendingUpdatesController {
        /// <summary>
        /// Key of this controller's root inside the page dictionary; only the first constructor
        /// sets it.
        /// </summary>
        private readonly string _updatekey;
        /// <summary>
        /// Stays null when the controller wraps gadget parameters, so a root created later is not
        /// published anywhere.
        /// </summary>
        private readonly IDictionary _pagePendingUpdates; 
        /// <summary>
        /// Root dictionary holding the "PendingUpdates" entry; null until found or first written.
        /// </summary>
        private IDictionary _mydict;
        /// <summary>
        /// Asset-key map read from the root; null until found or created by a setter.
        /// </summary>
        private IDictionary _pendingupdates;

        /// <summary>
        /// If nothing is stored under the key yet, both dictionaries stay null until the first Set
        /// call creates them. Stored values must be IDictionary or the casts throw
        /// InvalidCastException.
        /// </summary>
        public PendingUpdatesController(string updatekey, IDictionary pagePendingUpdates) {
            _updatekey = updatekey;
            _pagePendingUpdates = pagePendingUpdates;
            _mydict = (IDictionary) _pagePendingUpdates[_updatekey];
            if (_mydict != null) {
                _pendingupdates = (IDictionary) _mydict["PendingUpdates"];
            }
        }

        /// <summary>
        /// Uses the given dictionary itself as the root, so writes land directly in the caller's
        /// parameters.
        /// </summary>
        public PendingUpdatesController(IDictionary gadgetParameters) {
            _mydict = gadgetParameters;
            if (_mydict != null) {
                _pendingupdates = (IDictionary) _mydict["PendingUpdates"];
            }
        }

        /// <summary>
        /// Null while nothing has been stored yet.
        /// </summary>
        public IDictionary PendingUpdates {
            get { return _pendingupdates; }
        }

        /// <summary>
        /// Drops the whole asset entry, including its "_oidtoken" and all its "_new" rows.
        /// </summary>
        public void ClearPendingUpdates(string assetkey) {
            if (_pendingupdates != null) {
                _pendingupdates.Remove(assetkey);
            }
        }

        /// <summary>
        /// Removes just one new row; the asset's own attribute updates and other rows stay.
        /// </summary>
        public void ClearPendingUpdates(string assetkey, string newKey) {
            if (_pendingupdates != null) {
                IDictionary assetupdates = (IDictionary)_pendingupdates[assetkey];
                if (assetupdates != null) {
                    IDictionary newupdates = (IDictionary)assetupdates["_new"];
                    if (newupdates != null) {
                        newupdates.Remove(newKey);
                    }
                }
            }
        }

        /// <summary>
        /// A value written by SetPendingMultiUpdate is not a string, so the cast here throws
        /// InvalidCastException for it.
        /// </summary>
        public string GetPendingUpdate(string assetKey, string attributeToken) {
            if (_pendingupdates != null) {
                IDictionary assetupdates = (IDictionary) _pendingupdates[assetKey];
                if (assetupdates != null) {
                    return (string) assetupdates[attributeToken];
                }
            }
            return null;
        }
        /// <summary>
        /// Same walk as above, but one level deeper through "_new" and the row for newKey.
        /// </summary>
        public string GetPendingUpdate(string assetKey, string newKey, string attributeToken) {
            if (_pendingupdates != null) {
                IDictionary assetupdates = (IDictionary)_pendingupdates[assetKey];
                if (assetupdates != null) {
                    IDictionary newupdates = (IDictionary)assetupdates["_new"];
                    if (newupdates != null) {
                        IDictionary newrow = (IDictionary)newupdates[newKey];
                        if(newrow != null) {
                            return (string)newrow[attributeToken];
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Does not cast the value, so a multi-value entry also counts as present; a stored null
        /// does not.
        /// </summary>
        public bool HasPendingUpdate(string assetKey, string newKey, string attributeToken) {
            if (_pendingupdates != null) {
                IDictionary assetupdates = (IDictionary)_pendingupdates[assetKey];
                if (assetupdates != null) {
                    IDictionary newupdates = (IDictionary)assetupdates["_new"];
                    if (newupdates != null) {
                        IDictionary newrow = (IDictionary)newupdates[newKey];
                        if (newrow != null && newrow[attributeToken] != null) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// The returned row also contains the "_type" and "_op" entries, not only attribute values.
        /// </summary>
        public IDictionary GetPendingUpdatesForNewRow(string assetKey, string newKey) {
            if (_pendingupdates != null) {
                IDictionary assetupdates = (IDictionary)_pendingupdates[assetKey];
                if (assetupdates != null) {
                    IDictionary newupdates = (IDictionary)assetupdates["_new"];
                    if (newupdates != null) {
                        return (IDictionary)newupdates[newKey];
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Stores value.ToString(), so a null value throws NullReferenceException.
        /// </summary>
        public void SetPendingUpdate(string assetkey, Oid oid, string attribdeftoken, object value) {
            IDictionary assetupdates = EnsureAssetUpdates(assetkey, oid);
            assetupdates[attribdeftoken] = value.ToString();
        }
        /// <summary>
        /// The enumerable is stored as is, so read it back through PendingUpdates or
        /// GetPendingUpdatesForNewRow rather than GetPendingUpdate.
        /// </summary>
        public void SetPendingMultiUpdate(string assetkey, Oid oid, string attribdeftoken, IEnumerable<IDictionary<string, object>> value) {
            IDictionary assetupdates = EnsureAssetUpdates(assetkey, oid);
            assetupdates[attribdeftoken] = value;
        }

        /// <summary>
        /// Creates the asset entry, "_new" and the row as needed, then writes the attribute into
        /// that row.
        /// </summary>
        public void SetPendingUpdate(string assetkey, Oid oid, string newKey, string newAssetTypeToken, string operationToken, string attribdeftoken, object value) {
            IDictionary newupdates = EnsureNewChildUpdates(assetkey, oid, newKey, newAssetTypeToken, operationToken);
            newupdates[attribdeftoken] = value.ToString();
        }
        public void SetPendingMultiUpdate(string assetkey, Oid oid, string newKey, string newAssetTypeToken, string operationToken, string attribdeftoken, IEnumerable<IDictionary<string, object>> value) {
            IDictionary newupdates = EnsureNewChildUpdates(assetkey, oid, newKey, newAssetTypeToken, operationToken);
            newupdates[attribdeftoken] = value;
        }
        /// <summary>
        /// Each level is reused if present. "_type" is rewritten on every call, while "_op" changes
        /// only for a non-null operationToken, so a later call with null keeps the earlier
        /// operation.
        /// </summary>
        private IDictionary EnsureNewChildUpdates(string assetkey, Oid oid, string newKey, string newAssetTypeToken, string operationToken) {
            IDictionary assetupdates = EnsureAssetUpdates(assetkey, oid);
            IDictionary newupdates = (IDictionary) assetupdates["_new"];
            // The assignment expression stores and returns one instance: the existing dictionary
            // is kept, or a new one is stored and used.
            newupdates = (IDictionary) (assetupdates["_new"] = newupdates ?? new System.Collections.Specialized.ListDictionary());
            IDictionary newrow = (IDictionary)newupdates[newKey];
            newrow = (IDictionary)(newupdates[newKey] = newrow ?? new System.Collections.Specialized.ListDictionary());
            newrow["_type"] = newAssetTypeToken;
            if(operationToken != null) {
                newrow["_op"] = operationToken;
            }
            return newrow;
        }
        /// <summary>
        /// When a root already exists without "PendingUpdates", only the map is added to it. A new
        /// root is registered under _updatekey only when a page dictionary was given.
        /// </summary>
        private IDictionary EnsureAssetUpdates(string assetkey, Oid oid) {
            if (_pendingupdates == null) {
                if (_mydict == null) {
                    _mydict = new System.Collections.Specialized.ListDictionary();
                    if(_pagePendingUpdates != null) {
                        _pagePendingUpdates[_updatekey] = _mydict;
                    }
                }
                // The chained assignment makes the field and the root entry the same instance, so
                // later writes through either are shared.
                _mydict["PendingUpdates"] = _pendingupdates = new System.Collections.Specialized.ListDictionary();
            }
            IDictionary assetupdates = (IDictionary) _pendingupdates[assetkey];
            if (assetupdates == null) {
                // "_oidtoken" is recorded only when the asset entry is first created; later calls
                // with another oid leave it unchanged. A null oid throws here.
                _pendingupdates[assetkey] = assetupdates = new System.Collections.Specialized.ListDictionary();
                assetupdates["_oidtoken"] = oid.Token;
            }
            return assetupdates;
        }
    }
}
