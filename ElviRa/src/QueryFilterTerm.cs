/*
 * Models a query filter as a tree. Group nodes join their children with & (And) or | (Or), and
 * leaves are attribute terms made of an operator, a polarity, an attribute definition, parameters
 * and values. AddTokenTerm parses a filter string with AttributeTokenParser.ParseFilter2, and
 * ProcessFilter walks the AST, adding groups and leaves to whichever group is being filled. The
 * Token properties walk the tree back into a string. FilterValues holds the polarity and value
 * list that attribute terms inherit, and FilterContext and ContextMap each read and write their
 * own pipe-separated token formats.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;

using ElviRa.Utility.Extensions;
using ElviRa.Meta.Parse;
using ElviRa.Parsing;
using ElviRa.Utility;

namespace ElviRa
{
    #region QueryFilterTerm

    /// <summary>
    /// Base for And/Or groups. The subclass supplies the group's TermType and TokenSeparator, while
    /// the child list and every term-adding method are shared.
    /// </summary>
    public abstract class QueryFilterTerm : IQueryFilter, IQueryFilterTerm
    {
        /// <summary>
        /// Children are kept in insertion order, which is the order Token renders them in. A parse
        /// followed by a render therefore keeps the original term order.
        /// </summary>
        private readonly IList<IQueryFilterTerm> _terms = new List<IQueryFilterTerm>();

        /// <summary>
        /// Leaf term. An existence term keeps null Values and null Params. An operator term keeps a
        /// non-null parameter list and a non-null value list.
        /// </summary>
        private class AttributeTerm : FilterValues, IAttributeTerm
        {
            private readonly IAttributeDefinition _definition;
            private readonly IList<string> _params;
            private readonly OpType _op;

            /// <summary>
            /// Existence constructor. The base call first creates an empty value list, then Exists
            /// or NotExists sets it to null; that null is how Token and FilterValues tell an
            /// existence test from an empty value list. _params is never assigned here and stays
            /// null.
            /// </summary>
            public AttributeTerm(bool polarity, IAttributeDefinition definition) : base(polarity)
            {
                _definition = definition;
                _op = OpType.Exists;

                if (polarity)
                {
                    Exists();
                }
                else
                {
                    NotExists();
                }
            }

            /// <summary>
            /// Parameters are copied into a new list. The base constructor adds the values to the
            /// inherited list.
            /// </summary>
            public AttributeTerm(OpType op, bool polarity, IAttributeDefinition definition, ICollection values,
                                 ICollection<string> parameters)
                : base(polarity, values)
            {
                _definition = definition;
                _params = new List<string>(parameters);
                _op = op;
            }

            /// <summary>
            /// If value is a collection, the FilterValues constructor flattens it into the list. A
            /// string counts as one value.
            /// </summary>
            public AttributeTerm(OpType op, bool polarity, IAttributeDefinition definition, object value)
                : base(polarity, value)
            {
                _definition = definition;
                _params = new List<string>();
                _op = op;
            }

            #region IAttributeTerm Members

            public IAttributeDefinition Definition
            {
                get { return _definition; }
            }

            public IList<string> Params
            {
                get { return _params; }
            }

            public OpType OpType
            {
                get { return _op; }
            }

            #endregion

            #region IQueryFilterTerm Members

            public TermType TermType
            {
                get { return TermType.Attribute; }
            }

            /// <summary>
            /// Example: definition Status with OpType.Equal, polarity true, values A and B and no
            /// parameters renders as Status='A','B'. An existence term with polarity false renders
            /// as -Status, with the operator placed before the name.
            /// </summary>
            public string Token
            {
                get
                {
                    if ((Values == null) && (Params == null))
                    {
                        return OpToken + Definition.Name;
                    }

                    StringBuilder term = new StringBuilder(Definition.Name);
                    term.Append(OpToken);

                    // Parameters go directly after the operator, and the quoted values follow them
                    // with no separator between the two lists.
                    if (Params != null)
                    {
                        term.Append(_params.Join(","));
                    }

                    if (Values != null)
                    {
                        term.Append(Values.Cast<object>().Select(ValueToToken).Join(","));
                    }

                    return term.ToString();
                }
            }

            #endregion

            /// <summary>
            /// Maps OpType and polarity back to operator text, mirroring TermToOpType. A parsed
            /// &gt;= is stored as a negative Less and renders as &gt;= again, and a negative
            /// Greater renders as &lt;=. Like gives ~= whatever the polarity.
            /// </summary>
            private string OpToken
            {
                get
                {
                    switch (OpType)
                    {
                        case OpType.Exists:
                            return Polarity ? "+" : "-";
                        case OpType.Equal:
                            return Polarity ? "=" : "!=";
                        case OpType.Less:
                            return Polarity ? "<" : ">=";
                        case OpType.Greater:
                            return Polarity ? ">" : "<=";
                        case OpType.Like:
                            return "~=";

                        default:
                            throw new NotSupportedException("Unsupported OpType: " + OpType);
                    }
                }
            }

            /// <summary>
            /// Each value's ToString text is encoded with FilterTokenEncode and wrapped in single
            /// quotes. ProcessAttributeTerm reads it back as a QuotedString and applies
            /// FilterTokenDecode.
            /// </summary>
            private static string ValueToToken(object value)
            {
                return "'" + value.ToString().FilterTokenEncode() + "'";
            }
        }

        /// <summary>
        /// Nested group whose children are joined with &amp;; it is created through And().
        /// </summary>
        private class AndFilterTerm : QueryFilterTerm
        {
            #region IFilterTerm Members

            public override TermType TermType
            {
                get { return TermType.And; }
            }

            protected override string TokenSeparator
            {
                get { return "&"; }
            }

            #endregion
        }

        /// <summary>
        /// Nested group whose children are joined with |; it is created through Or().
        /// </summary>
        private class OrFilterTerm : QueryFilterTerm
        {
            #region IFilterTerm Members

            public override TermType TermType
            {
                get { return TermType.Or; }
            }

            protected override string TokenSeparator
            {
                get { return "|"; }
            }

            #endregion
        }

        #region IQueryFilterTerm Members

        public abstract TermType TermType
        {
            get;
        }

        /// <summary>
        /// Joins each child's text with the subclass separator. TermToToken decides whether a child
        /// needs parentheses.
        /// </summary>
        public string Token
        {
            get { return Terms.Select(TermToToken).Join(TokenSeparator); }
        }

        public ICollection<IQueryFilterTerm> Terms
        {
            get { return _terms; }
        }

        #endregion

        protected abstract string TokenSeparator
        {
            get;
        }

        protected virtual string TermToToken(IQueryFilterTerm term)
        {
            // A child group gets parentheses only when its type differs from this group's type,
            // and attribute leaves never do. Example: an And filter holding A='1' and an Or group
            // of B='2' and C='3' renders as A='1'&(B='2'|C='3'). A nested And group inside it
            // would render without parentheses.
            return (term.TermType != TermType && term.TermType != TermType.Attribute) ? "(" + term.Token + ")" : term.Token;
        }

        public void AddExistsTerm(bool polarity, IAttributeDefinition attribdef)
        {
            _terms.Add(new AttributeTerm(polarity, attribdef));
        }

        public void AddOperatorTerm(OpType op, bool polarity, IAttributeDefinition attribdef, ICollection values,
                                    ICollection<string> parameters)
        {
            _terms.Add(new AttributeTerm(op, polarity, attribdef, values, parameters));
        }

        public void AddOperatorTerm(OpType op, bool polarity, IAttributeDefinition attribdef, object value)
        {
            _terms.Add(new AttributeTerm(op, polarity, attribdef, value));
        }

        /// <summary>
        /// Renders a term's text without adding the term to this group.
        /// </summary>
        public string GenerateOperatorTermToken(OpType op, bool polarity, IAttributeDefinition attribdef,
                                                ICollection values, ICollection<string> parameters)
        {
            return new AttributeTerm(op, polarity, attribdef, values, parameters).Token;
        }

        public string GenerateOperatorTermToken(OpType op, bool polarity, IAttributeDefinition attribdef, object value)
        {
            return new AttributeTerm(op, polarity, attribdef, value).Token;
        }

        public string GenerateOperatorTermToken(bool polarity, IAttributeDefinition attribdef)
        {
            return new AttributeTerm(polarity, attribdef).Token;
        }

        /// <summary>
        /// Adds an empty And group as a child and returns it. Callers, ProcessFilter included, then
        /// fill the returned group rather than this one.
        /// </summary>
        public QueryFilterTerm And()
        {
            QueryFilterTerm term = new AndFilterTerm();
            _terms.Add(term);
            return term;
        }

        public QueryFilterTerm Or()
        {
            QueryFilterTerm term = new OrFilterTerm();
            _terms.Add(term);
            return term;
        }

        /// <summary>
        /// Parsed terms are appended to the existing ones; nothing is cleared first. Any exception
        /// from parsing, name resolution or value coercion comes out as a FormatException that
        /// names the token and carries the cause as its inner exception.
        /// </summary>
        public virtual void AddTokenTerm(string token, INameResolver nameResolver)
        {
            try
            {
                var ast = AttributeTokenParser.ParseFilter2(token);
                ProcessFilter(ast, nameResolver, this);
            }
            catch (Exception ex)
            {
                throw new FormatException("Invalid QueryFilter2 token " + token, ex);
            }
        }

        /// <summary>
        /// Recursive walk over the children of the node passed in; that node itself is never
        /// examined. An &amp; or | child becomes a new group under filter and is processed as that
        /// group's root. Any other child becomes an attribute leaf added directly to filter.
        /// </summary>
        protected static void ProcessFilter(AST filterterm, INameResolver resolver, QueryFilterTerm filter)
        {
            for (AST term = filterterm.FirstChild; term != null; term = term.NextSibling)
            {
                if (term.Type == AttributeTokenTokenTypes.AmpersandOp)
                {
                    ProcessFilter(term, resolver, filter.And());
                }
                else if (term.Type == AttributeTokenTokenTypes.VerticalLineOp)
                {
                    ProcessFilter(term, resolver, filter.Or());
                }
                else
                {
                    ProcessAttributeTerm(term, resolver, filter);
                }
            }
        }

        /// <summary>
        /// An operator node's first child is the attribute name. Any later children are parameters
        /// or quoted values.
        /// </summary>
        private static void ProcessAttributeTerm(AST term, INameResolver resolver, QueryFilterTerm filter)
        {
            // Determine Polarity
            bool polarity;
            switch (term.Type)
            {
                case AttributeTokenTokenTypes.EqualOp:
                case AttributeTokenTokenTypes.UnaryPlusOp:
                case AttributeTokenTokenTypes.GreaterThanOp:
                case AttributeTokenTokenTypes.LessThanOp:
                case AttributeTokenTokenTypes.TildeOp:
                    polarity = true;
                    break;
                // The negated operators are stored with polarity false. For example, a >= node
                // becomes OpType.Less with polarity false, meaning not less.
                case AttributeTokenTokenTypes.NotEqualOp:
                case AttributeTokenTokenTypes.UnaryMinusOp:
                case AttributeTokenTokenTypes.GreaterEqualOp:
                case AttributeTokenTokenTypes.LessEqualOp:
                    polarity = false;
                    break;
                default:
                    throw new NotSupportedException("Unsupported Filter Term: " + term.Match);
            }

            // The resolved name must be an IAttributeDefinition. Otherwise the cast throws, and
            // AddTokenTerm reports it as a FormatException.
            AST attribterm = term.FirstChild;
            // Parse Attribute Name
            IAttributeDefinition attribdef = (IAttributeDefinition)resolver.ResolveName(attribterm.Match);

            // Parse Unary Existance
            if ((term.Type == AttributeTokenTokenTypes.UnaryPlusOp) ||
                (term.Type == AttributeTokenTokenTypes.UnaryMinusOp))
            {
                // An existence term takes no values, so any further children of the node are not
                // read.
                filter.AddExistsTerm(polarity, attribdef);
                return;
            }

            // Parse Value(s)
            IList values = new ArrayList();
            // Parameters keep their raw text. Quoted values are decoded and then passed through
            // the definition's Coerce, so the term stores whatever Coerce returns.
            IList<string> parameters = new List<string>();
            for (AST vterm = attribterm.NextSibling; vterm != null; vterm = vterm.NextSibling)
            {
                var my_op = vterm.Type;
                
                if (my_op == AttributeTokenTokenTypes.ParamValue)
                {
                    parameters.Add(vterm.Text);
                }
                else if (my_op == AttributeTokenTokenTypes.QuotedString)
                {
                    values.Add(attribdef.Coerce(vterm.Text.FilterTokenDecode()));
                }
                else
                {
                    throw new NotSupportedException("Unsupported Filter Value: " + vterm.Match);
                }
            }

            // Example: a LessEqualOp node yields polarity false with OpType.Greater, meaning not
            // greater.
            OpType op = TermToOpType(term);
            
            // Construct and Add Term
            filter.AddOperatorTerm(op, polarity, attribdef, values, parameters);
        }

        /// <summary>
        /// Pairs each operator with its negation: = and != share Equal, &lt; and &gt;= share Less,
        /// and &gt; and &lt;= share Greater. Polarity tells each pair apart.
        /// </summary>
        private static OpType TermToOpType(AST term)
        {
            switch (term.Type)
            {
                case AttributeTokenTokenTypes.EqualOp:
                case AttributeTokenTokenTypes.NotEqualOp:
                    return OpType.Equal;

                case AttributeTokenTokenTypes.LessThanOp:
                case AttributeTokenTokenTypes.GreaterEqualOp:
                    return OpType.Less;

                case AttributeTokenTokenTypes.GreaterThanOp:
                case AttributeTokenTokenTypes.LessEqualOp:
                    return OpType.Greater;

                case AttributeTokenTokenTypes.TildeOp:
                    return OpType.Like;

                case AttributeTokenTokenTypes.UnaryPlusOp:
                case AttributeTokenTokenTypes.UnaryMinusOp:
                    return OpType.Exists;

                default:
                    throw new NotSupportedException("Unsupported Filter Term: " + term.Match);
            }
        }
    }

    #endregion

    #region QueryFilter2

    /// <summary>
    /// Top-level filter: an implicit And whose nested Or groups are wrapped in parentheses, as
    /// the inherited TermToToken does.
    /// </summary>
    public class QueryFilter2 : QueryFilterTerm
    {
        public QueryFilter2()
        {
        }

        /// <summary>
        /// Parses token into this new filter, resolving names with resolver. A malformed token
        /// throws a FormatException from AddTokenTerm.
        /// </summary>
        public QueryFilter2(string token, INameResolver resolver)
        {
            FromToken(token, resolver);
        }
        #region FilterTerm Members

        public override TermType TermType
        {
            get { return TermType.And; }
        }

        protected override string TokenSeparator
        {
            get { return "&"; }
        }

        #endregion

        public override string ToString()
        {
            return Token;
        }

        /// <summary>
        /// Adds to the existing terms without clearing them.
        /// </summary>
        public void FromToken(string token, INameResolver resolver)
        {
            AddTokenTerm(token, resolver);
        }
    }

    #endregion

    /// <summary>
    /// Polarity plus a value list. With polarity true the list holds included values; with polarity
    /// false it holds excluded values. A null list marks an existence test, for which Returns gives
    /// false.
    /// </summary>
    public abstract class FilterValues
    {
        protected bool _polarity;
        protected ArrayList _values = new ArrayList();

        public FilterValues(bool polarity)
        {
            _polarity = polarity;
        }

        public FilterValues(bool polarity, ICollection values) : this(polarity)
        {
            _values.AddRange(values);
        }

        /// <summary>
        /// A collection argument is flattened into the list. Anything else, strings included, is
        /// stored as one value.
        /// </summary>
        public FilterValues(bool polarity, object value) : this(polarity)
        {
            if (value is System.Collections.ICollection)
            {
                _values.AddRange((System.Collections.ICollection) value);
            }
            else
            {
                _values.Add(value);
            }
        }

        public bool Polarity
        {
            get { return _polarity; }
        }

        /// <summary>
        /// Returns a read-only wrapper over the live list, so later Include or Exclude calls show
        /// through it. Returns null for existence tests.
        /// </summary>
        public System.Collections.IList Values
        {
            get { return (_values == null) ? null : ArrayList.ReadOnly(_values); }
        }

        /// <summary>
        /// Makes value pass Returns. A null list first becomes an empty inclusion list. With
        /// polarity false, the value is removed from the exclusion list instead of added. Example:
        /// polarity false with list [A]; Include(A) empties the list, and ReturnsAll becomes true.
        /// </summary>
        public void Include(object value)
        {
            if (_values == null)
            {
                _values = new ArrayList();
                _polarity = true;
            }

            if (value is System.Collections.ICollection)
            {
                if (_polarity)
                {
                    _values.AddRange((System.Collections.ICollection) value);
                }
                else
                {
                    foreach (object item in (System.Collections.ICollection) value)
                    {
                        _values.Remove(item);
                    }
                }
            }
            else
            {
                if (_polarity)
                {
                    _values.Add(value);
                }
                else
                {
                    _values.Remove(value);
                }
            }
        }

        /// <summary>
        /// Mirror of Include. A null list first becomes an empty exclusion list. With polarity true
        /// the value is removed from the inclusion list; otherwise it is appended to the
        /// exclusions.
        /// </summary>
        public void Exclude(object value)
        {
            if (_values == null)
            {
                _values = new ArrayList();
                _polarity = false;
            }

            if (value is System.Collections.ICollection)
            {
                if (_polarity)
                {
                    foreach (object item in (System.Collections.ICollection) value)
                    {
                        _values.Remove(item);
                    }
                }
                else
                {
                    _values.AddRange((System.Collections.ICollection) value);
                }
            }
            else
            {
                if (_polarity)
                {
                    _values.Remove(value);
                }
                else
                {
                    _values.Add(value);
                }
            }
        }

        /// <summary>
        /// Drops all values, so the term only tests for presence. NotExists below does the same for
        /// absence.
        /// </summary>
        public void Exists()
        {
            _polarity = true;
            _values = null;
        }

        public void NotExists()
        {
            _polarity = false;
            _values = null;
        }

        /// <summary>
        /// True when value is in an inclusion list or missing from an exclusion list. Example:
        /// polarity false with list [A] gives true for B and false for A.
        /// </summary>
        public bool Returns(object value)
        {
            return ((_values != null) && (_values.Contains(value) == _polarity));
        }

        /// <summary>
        /// An empty inclusion list matches nothing, and ReturnsAll below is true for an empty
        /// exclusion list. Both are false for a null list.
        /// </summary>
        public bool ReturnsNone
        {
            get { return ((_values != null) && (_values.Count == 0) && (_polarity)); }
        }

        public bool ReturnsAll
        {
            get { return ((_values != null) && (_values.Count == 0) && (!_polarity)); }
        }

        public void Remove(object value)
        {
            if (_values.Contains(value))
            {
                _values.Remove(value);
            }
        }
    }



    /// <summary>
    /// Pairs a string value with an attribute selection.
    /// </summary>
    public class QueryFind
    {
        private readonly AttributeSelection _fields;
        private readonly string _value;

        public QueryFind(AttributeSelection fields, string value)
        {
            _fields = fields;
            _value = value;
        }

        /// <summary>
        /// Builds a selection that holds only field.
        /// </summary>
        public QueryFind(IAttributeDefinition field, string value) : this(new AttributeSelection(), value)
        {
            _fields.Add(field);
        }


        public string Value
        {
            get { return _value; }
        }

        public AttributeSelection Fields
        {
            get { return _fields; }
        }
    }

    /// <summary>
    /// Dictionary whose token form is key=value pairs separated by |, with comma-separated values
    /// stored as string arrays. Example: Scope=1,2|Owner=7 yields Scope as the array {"1","2"} and
    /// Owner as "7".
    /// </summary>
    public class FilterContext : ListDictionary
    {
        public FilterContext()
        {
        }

        public FilterContext(string token) : this()
        {
            FromToken(token);
        }

        /// <summary>
        /// Replaces every entry. Merge below keeps the existing entries and lets repeated keys
        /// overwrite them.
        /// </summary>
        public void FromToken(string token)
        {
            Clear();
            AddFilter(token);
        }

        public void Merge(string token)
        {
            AddFilter(token);
        }

        /// <summary>
        /// Applies the same comma splitting as the indexer. base.Add throws ArgumentException if
        /// key is already present.
        /// </summary>
        public void Add(string key, object value)
        {
            if (value is string)
            {
                value = ParseValue((string) value);
            }

            base.Add(key, value);
        }

        /// <summary>
        /// This indexer hides the base one with new, so only calls made through a FilterContext
        /// reference split strings. Calls made through IDictionary or ListDictionary store the
        /// string as given.
        /// </summary>
        public new object this[string key]
        {
            get { return base[key]; }
            set
            {
                if (value is string)
                {
                    value = ParseValue((string) value);
                }

                base[key] = value;
            }
        }

        /// <summary>
        /// A null or empty token adds nothing. If Lson parses the token to a dictionary, that
        /// dictionary is used whole; otherwise the token is read in the pipe format.
        /// </summary>
        private void AddFilter(string token)
        {
            if (token == null || token.Length == 0) return;

            if (AddJsonFilter(token)) return;

            foreach (string term in token.Split('|'))
            {
                AddFilterTerm(term);
            }
        }

        private bool AddJsonFilter(string token)
        {
            var dict = Lson.Default.Parse(token) as IDictionary;
            if (dict == null) return false;

            foreach (string lsonkey in dict.Keys)
            {
                // Writes through base, so values from the parsed dictionary are stored as parsed,
                // without comma splitting.
                base[lsonkey] = dict[lsonkey];
            }

            return true;
        }

        private void AddFilterTerm(string filter)
        {
            // Splits on the first = only, so a value may itself contain =. A term with no = has no
            // second part, and indexing pair[1] throws IndexOutOfRangeException. Assigning through
            // the indexer lets a repeated key overwrite the earlier value.
            string[] pair = filter.Split(new[] {'='}, 2);
            this[pair[0]] = pair[1];
        }

        /// <summary>
        /// Rebuilds the pipe format. Example: Scope holding {"1","2"} renders as Scope=1,2.
        /// </summary>
        public string Token
        {
            get { return this.Cast<DictionaryEntry>().Select(EntryStringizer).Join("|"); }
        }

        private static string EntryStringizer(DictionaryEntry entry)
        {
            return entry.Key + "=" + UnparseValue(entry.Value);
        }

        /// <summary>
        /// A null value becomes an empty string. Strings are checked before IEnumerable because a
        /// string is itself enumerable and would otherwise reach the comma-join branch.
        /// </summary>
        private static string UnparseValue(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            else if (value is string)
            {
                return (string) value;
            }
            else if (value is IEnumerable)
            {
                return ((IEnumerable) value).Join(",");
            }
            else
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// Only strings that split into more than one part become arrays. "a,b" gives {"a","b"} and
        /// "a," gives {"a",""}, while "a" and the empty string are returned unchanged.
        /// </summary>
        private static object ParseValue(string value)
        {
            if (value != null && value.Length > 0)
            {
                string[] bits = value.Split(',');
                if (bits.Length > 1)
                {
                    return bits;
                }
            }

            return value;
        }
    }

    /// <summary>
    /// Maps a (context type, target type) pair to a relation attribute. Overrides are read from a
    /// token, and any other pair falls back to the target type's PrimaryRelation.
    /// </summary>
    public class ContextMap
    {
        private readonly IDictionary<Pair<IAssetType, IAssetType>, Entry> _entries;

        public ContextMap(string token, Meta.IMetaModel meta)
        {
            _entries = new Dictionary<Pair<IAssetType, IAssetType>, Entry>();

            // Token form is context,target,relation entries separated by |. A repeated
            // context/target pair makes ToDictionary throw ArgumentException, and a null token
            // gives the shared empty dictionary.
            var d = ((token != null)
                         ? token.Split('|').Select(s => new Entry(s, meta)).ToDictionary(entry => entry.Key())
                         : null);

            _entries = d ?? (EmptyDictionary<Pair<IAssetType, IAssetType>, Entry>.Default);
        }

        public IAttributeDefinition this[IAssetType contextType, IAssetType targetType]
        {
            get
            
            {
                if ( _entries.TryGetValue(new Pair<IAssetType, IAssetType>(contextType, targetType), out Entry entry))
                {
                    return entry.Relation;
                }
                else
                {
                    // No override exists for this pair, so the answer comes from the target type's
                    // own primary relation for the context type.
                    return targetType.PrimaryRelation(contextType);
                }
            }
        }

        public string Token
        {
            get { return _entries.Values.Join("|"); }
        }

        /// <summary>
        /// One override entry. The constructor needs at least three comma-separated names, each
        /// resolved through the meta model. ToString writes the three tokens back in the same
        /// order.
        /// </summary>
        private sealed class Entry
        {
            public readonly IAssetType ContextType;
            public readonly IAssetType TargetType;
            public readonly IAttributeDefinition Relation;

            public Entry(string token, Meta.IMetaModel meta)
            {
                string[] bits = token.Split(',');
                ContextType = meta.GetAssetType(bits[0]);
                TargetType = meta.GetAssetType(bits[1]);
                Relation = meta.GetAttributeDefinition(bits[2]);
            }

            public override string ToString()
            {
                return ContextType.Token + "," + TargetType.Token + "," + Relation.Token;
            }

            public Pair<IAssetType, IAssetType> Key()
            {
                return new Pair<IAssetType, IAssetType>(ContextType, TargetType);
            }
        }
    }

    #region IQueryResult Members

    /// <summary>
    /// Pairs a query with its assets. TotalAvailable is stored on the AssetList, not on this
    /// object.
    /// </summary>
    public class QueryResult : IQueryResult
    {
        public readonly IQuery2 Query;

        public AssetList Assets { get; set; }

        /// <summary>
        /// Reads and writes through Assets, so Assets must be set first. After the parameterless
        /// constructor, this property throws NullReferenceException until Assets is assigned.
        /// </summary>
        public int TotalAvailable
        {
            get { return Assets.TotalAvailable; }
            set { Assets.TotalAvailable = value; }
        }

        public QueryResult()
        {
        }

        /// <summary>
        /// Assets is assigned before TotalAvailable because the TotalAvailable setter writes into
        /// it.
        /// </summary>
        public QueryResult(IQuery2 query, AssetList assets, int totalavailable)
        {
            Query = query;
            Assets = assets;
            TotalAvailable = totalavailable;
        }

        /// <summary>
        /// Requires exactly one asset. None throws AssetMissingException, and more than one throws
        /// NotOnlyAssetException with the count.
        /// </summary>
        public virtual Asset GetOnlyAsset()
        {
            switch (Assets.Count)
            {
                case 0:
                    throw new AssetMissingException();

                case 1:
                    return Assets[0];

                default:
                    throw new NotOnlyAssetException(Assets.Count);
            }
        }
    }

    #endregion

}
