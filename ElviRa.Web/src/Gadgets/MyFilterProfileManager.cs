/*
 * Keeps a user's saved filter contexts in the profile node //MyContexts. The node's value counts
 * the contexts created so far, its MyContextsChildren child holds the list of entry keys, and each
 * ContextN entry node stores the filter name as its value and the query context token under
 * Expression. The manager creates, looks up and deletes entries. It hands back
 * MyFilterEntryWrapper objects that read and write those nodes, or a no-op wrapper when a
 * requested entry has no stored name.
 */
using System;
using System.Globalization;
using ElviRa.Profile;
using System.Collections.Specialized;

namespace ElviRa.Web.Gadgets
{
    public class MyFilterProfileManager
    {
        private IProfile _profile;
        private INameResolver _services;

        public static MyFilterProfileManager Create()
        {
            return new MyFilterProfileManager(Global.CurrentUserProfile["//MyContexts"], Global.MetaModel);
        }

        private IProfile ChildrenProfile { get { return _profile["MyContextsChildren"]; }}
        
        public MyFilterProfileManager(IProfile profile, INameResolver services)
        {
            _profile = profile;
            _services = services;
        }

        public IMyFilterEntryWrapper GetEntry(string target)
        {
            // An empty target, or an entry whose node has no value, yields the no-op wrapper, so
            // this method never returns null.
            if (!string.IsNullOrEmpty(target) && _profile[target].Value != null)
            {
                return new MyFilterEntryWrapper(_profile[target], _services);
            }
            return new NoOpMyFilterEntryWrapper();
        }

        private int ContextCount
        {
            get
            {
                var tokenstr = _profile.Value;
                int token;
                // A missing or non-numeric count reads as 0, and the value is parsed and written
                // in the invariant culture.
                return int.TryParse(tokenstr, NumberStyles.Integer, CultureInfo.InvariantCulture, out token) ? token : 0;
            }
            set { _profile.Value = value.ToString(CultureInfo.InvariantCulture.NumberFormat); }
        }

        public IMyFilterEntryWrapper CreateEntry()
        {
            // Keys are numbered from the running count rather than the list size, so a key is not
            // reused while other entries remain. Example: a count of 2 creates Context3 and stores
            // 3. An empty string is removed from the list before the new key is appended.
            var context = ContextCount + 1;
            ContextCount = context;
            var key = string.Format("Context{0}", context);
            var list = new StringList(ChildrenProfile.Value);
            list.Remove("");
            list.Add(key);
            ChildrenProfile.Value = list.ToString();
            return new MyFilterEntryWrapper(_profile[key], _services);
        }

        public void DeleteEntry(string targetKey)
        {
            var children = new StringList(ChildrenProfile.Value);
            // targetKey may be a full path under this profile, and the prefix is stripped to match
            // the key in the child list. The entry itself is still looked up with targetKey as
            // given.
            var itemKey = targetKey.Replace(_profile.Path + "/", "");
            children.Remove(itemKey);
            // Removing the last entry clears the list and resets the count, so numbering restarts
            // at Context1.
            if (children.Count == 0)
            {
                ChildrenProfile.Value = null;
                ContextCount = 0;
            }
            else
            {
                ChildrenProfile.Value = children.ToString();
            }
            // Clears the entry's name and its stored expression in the profile.
            var entry = new MyFilterEntryWrapper(_profile[targetKey], _services);
            entry.Name = null;
            entry.QueryContextToken = null;
        }
    }

    /// <summary>
    /// Stands in for a missing entry. Name and token are kept only in memory and start empty, no
    /// asset or type is ever selected, and Add and Clear do nothing.
    /// </summary>
    public class NoOpMyFilterEntryWrapper : IMyFilterEntryWrapper
    {
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public bool IsSelected(IAssetType type)
        {
            return false;
        }

        public string QueryContextToken
        {
            get { return _queryContextToken; }
            set { _queryContextToken = value; }
        }

        public bool IsNullOidSelected(IAssetType type)
        {
            return false;
        }

        public bool IsSelected(Asset asset)
        {
            return false;
        }

        public void Add(IAssetType type, Oid value)
        {}

        public void Clear()
        {}

        private string _name = String.Empty;
        private string _queryContextToken = String.Empty;
    }

    public class MyFilterEntryWrapper : IMyFilterEntryWrapper
    {
        private IProfile _profile;
        private INameResolver _services;

        public MyFilterEntryWrapper(IProfile profile, INameResolver services)
        {
            _profile = profile;
            _services = services;
        }

        public string Name
        {
            get { return _profile.Value;  }
            set { _profile.Value = value; }
        }

        public string QueryContextToken
        {
            get { return _profile["Expression"].Value; }
            set { _profile["Expression"].Value = value; }
        }

        public bool IsNullOidSelected(IAssetType type)
        {
            // The first term whose asset type matches decides the answer, and later matching terms
            // are not examined.
            foreach (ElviRa.QueryContext.Term item in QueryContext.Terms)
            {
                if (item.AssetType.Is(type))
                {
                    return item.Returns(Oid.Null);
                }
            }
            return false;
        }

        public bool IsSelected(Asset asset)
        {
            foreach (ElviRa.QueryContext.Term item in QueryContext.Terms)
            {
                if (item.Returns(asset.Oid))
                {
                    return true;
                }
            }
            return false;
        }

        public void Add(IAssetType type, Oid value)
        {
            // The token is rewritten after each inclusion, so the profile holds the updated
            // context.
            QueryContext.Include(type, value);
            QueryContextToken = QueryContext.Token;
        }

        public void Clear()
        {
            // Replaces the cached context with an empty one and removes the stored expression.
            _querycontext = new QueryContext();
            QueryContextToken = null;
        }

        private QueryContext _querycontext;

        private QueryContext QueryContext
        {
            // Parsed from the stored token on first use and then cached. Setting QueryContextToken
            // directly does not refresh a context that has already been parsed.
            get { return _querycontext ?? (_querycontext = new QueryContext(QueryContextToken, _services)); }
        }

        public bool IsSelected(IAssetType type)
        {
            foreach (ElviRa.QueryContext.Term item in QueryContext.Terms)
            {
                if (item.AssetType.Is(type))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
