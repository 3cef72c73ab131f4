/*
 * Keeps at most one include/exclude term per related asset type, keyed by IAssetType in a
 * ListDictionary. It round-trips through a '|'-separated token and turns the terms into a
 * QueryFilter by looking up each asset type in a ContextMap. Each term is either an existence
 * test, written '+Type' or '-Type', or a value list, written 'Type,=,v1,...' or 'Type,!=,v1,...'.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Text;
using ElviRa.Utility.Extensions;

namespace ElviRa
{
    public class QueryContext
    {
        private ContextMap _map;
        private readonly IDictionary _terms = new ListDictionary();

        public QueryContext() { }

        /// <summary>
        /// Parses the token immediately, resolving type names and Oids through svc.
        /// </summary>
        public QueryContext(string token, INameResolver svc)
        {
            FromToken(token, svc);
        }

        public class Term : FilterValues
        {
            private readonly IAssetType _assettype;

            public Term(IAssetType assettype, bool polarity) : base(polarity)
            {
                _assettype = assettype;
            }

            public Term(IAssetType assettype, bool polarity, ICollection values) : base(polarity, values)
            {
                _assettype = assettype;
            }

            public Term(IAssetType assettype, bool polarity, object value) : base(polarity, value)
            {
                _assettype = assettype;
            }

            public IAssetType AssetType
            {
                get { return _assettype; }
            }

            internal string Token
            {
                // With no values the token is just the sign and the type token; otherwise it is
                // comma-joined. For example, type token T, polarity true and values A and B give
                // "T,=,A,B".
                get
                {
                    if (_values == null)
                        return (_polarity ? "+" : "-") + _assettype.Token;

                    var sb = new StringBuilder(_assettype.Token);
                    sb.Append(_polarity ? ",=" : ",!=");
                    foreach (object value in _values)
                        sb.Append(",").Append(value);

                    return sb.ToString();
                }
            }

            public override string ToString()
            {
                return Token;
            }

            /// <summary>
            /// Reads the format written by Token. A leading '+' or '-' marks an existence term;
            /// otherwise the second comma field equal to "=" means include, and anything else, such
            /// as "!=", means exclude. For example, "T,!=,X" gives polarity false and one Oid
            /// parsed from X. An empty token throws when its first character is read.
            /// </summary>
            internal static Term FromToken(string token, INameResolver svc)
            {
                if (token[0] == '+')
                {
                    var ret = new Term((IAssetType)svc.ResolveName(token.Substring(1)), true);
                    ret.Exists();
                    return ret;
                }

                if (token[0] == '-')
                {
                    var ret = new Term((IAssetType)svc.ResolveName(token.Substring(1)), true);
                    ret.NotExists();
                    return ret;
                }

                string[] terms = token.Split(',');
                var reltd = (IAssetType) svc.ResolveName(terms[0]);
                var polarity = terms[1] == "=";

                var values = new Oid[terms.Length - 2];
                for (int i = 2; i < terms.Length; i++)
                    values[i - 2] = Oid.FromToken(terms[i], svc);

                return new Term(reltd, polarity, values);
            }
        }

        public int Count
        {
            get { return _terms.Count; }
        }

        public void Remove(IAssetType assettype)
        {
            _terms.Remove(assettype);
        }

        public void Include(IAssetType assettype, object value)
        {
            // The first value for a type creates a positive term, and later values merge into it
            // through Term.Include, whose rules live in FilterValues; Exclude below mirrors this
            // with a negative term.
            var term = (Term) _terms[assettype];
            if (term == null)
                _terms.Add(assettype, new Term(assettype, true, value));
            else
                term.Include(value);
        }

        public void Exclude(IAssetType assettype, object value)
        {
            var term = (Term) _terms[assettype];
            if (term == null)
                _terms.Add(assettype, new Term(assettype, false, value));
            else
                term.Exclude(value);
        }

        public Term this[IAssetType assettype]
        {
            get { return (Term) _terms[assettype]; }
        }

        public ICollection Terms
        {
            get { return _terms.Values; }
        }

        public ContextMap Map
        {
            // Created lazily on first read with both constructor arguments null, so reading Map
            // never returns null unless null was assigned.
            get { return _map ?? (_map = new ContextMap(null, null)); }
            set { _map = value; }
        }

        /// <summary>
        /// Adds to any terms already present. Because ListDictionary.Add throws ArgumentException
        /// on a duplicate key, an asset type repeated in the token or already held makes this
        /// throw, and a null or empty token is ignored.
        /// </summary>
        public void FromToken(string token, INameResolver svc)
        {
            if (token == null || token.Length == 0)
                return;

            string[] terms = token.Split('|');
            foreach (var term in terms)
            {
                var qt = Term.FromToken(term, svc);
                _terms.Add(qt.AssetType, qt);
            }
        }

        public string Token
        {
            get { return _terms.Values.Join("|"); }
        }

        // Transform the context into a filter based on the Map
        public QueryFilter ToFilter(IAssetType targetassettype)
        {
            var ret = new QueryFilter();
            foreach (Term term in _terms.Values)
            {
                // Terms whose asset type has no mapping for the target are dropped.
                // QueryFilter.Set replaces, so if two asset types map to the same attribute, the
                // one enumerated later wins.
                IAttributeDefinition scope = Map[term.AssetType, targetassettype];
                if (scope != null)
                    ret.Set(scope, term.Polarity, term.Values);
            }
            return ret;
        }
    }
}
