/*
 * Holds one filter term per attribute definition and supports two text formats. Token is
 * '|'-separated with comma fields and values coerced by the attribute, and is read back by
 * FromToken. Token2 is ';'-separated with quoted, encoded values, and is read back through
 * AttributeTokenParser in FromToken2. Include and Exclude merge into an existing term, Set
 * replaces it, and Merge combines whole filters so that the later term for an attribute wins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElviRa.Meta;
using ElviRa.Meta.Parse;
using ElviRa.Parsing;
using ElviRa.Utility.Extensions;

namespace ElviRa
{
    public class QueryFilter
    {
        private readonly IDictionary<IAttributeDefinition, Term> _terms = new Dictionary<IAttributeDefinition, Term>();

        public QueryFilter() { }

        public QueryFilter(string token, INameResolver svc)
        {
            FromToken(token, svc);
        }

        public class Term : FilterValues
        {
            private readonly IAttributeDefinition _attribdef;

            public Term(IAttributeDefinition attribdef, bool polarity) : base(polarity)
            {
                _attribdef = attribdef;
            }

            public Term(IAttributeDefinition attribdef, bool polarity, ICollection values) : base(polarity, values)
            {
                _attribdef = attribdef;
            }

            public Term(IAttributeDefinition attribdef, bool polarity, object value) : base(polarity, value)
            {
                _attribdef = attribdef;
            }

            public IAttributeDefinition Definition
            {
                get { return _attribdef; }
            }

            /// <summary>
            /// Same layout as QueryContext terms but keyed by the attribute token; for example, an
            /// attribute token A with polarity false and values 1 and 2 gives "A,!=,1,2".
            /// </summary>
            internal string Token
            {
                get
                {
                    if (_values == null)
                        return (_polarity ? "+" : "-") + _attribdef.Token;

                    var sb = new StringBuilder(_attribdef.Token);
                    sb.Append(_polarity ? ",=" : ",!=");
                    foreach (object value in _values)
                        sb.Append(",").Append(value);

                    return sb.ToString();
                }
            }

            /// <summary>
            /// Uses the attribute name with no commas around the operator. A null value becomes
            /// empty, values starting with '$' are appended unquoted, and all others are encoded
            /// and quoted; the trailing comma is trimmed. For example, Status with polarity false
            /// and values a and $x gives Status!="a",$x.
            /// </summary>
            public string Token2
            {
                get
                {
                    if (_values == null)
                        return (_polarity ? "+" : "-") + _attribdef.Name;

                    var sb = new StringBuilder(_attribdef.Name);
                    sb.Append(_polarity ? "=" : "!=");
                    foreach (var o in _values)
                    {
                        var value = o == null ? string.Empty : o.ToString();
                        if (!string.IsNullOrEmpty(value) && value[0] == '$')
                        {
                            sb.Append(value).Append(",");
                        }
                        else
                        {
                            sb.Append("\"").Append(value.FilterTokenEncode()).Append("\"").Append(",");
                        }
                    }

                    return sb.ToString().Trim(',');
                }
            }

            public override string ToString()
            {
                return Token;
            }

            /// <summary>
            /// Reads the Token format. Values go through attribdef.Coerce, and any failure,
            /// including name resolution or an empty token, is rethrown as FormatException carrying
            /// the token.
            /// </summary>
            internal static Term FromToken(string token, INameResolver svc)
            {
                try
                {
                    if (token[0] == '+')
                    {
                        var ret = new Term((IAttributeDefinition)svc.ResolveName(token.Substring(1)), true);
                        ret.Exists();
                        return ret;
                    }

                    if (token[0] == '-')
                    {
                        var ret = new Term((IAttributeDefinition)svc.ResolveName(token.Substring(1)), true);
                        ret.NotExists();
                        return ret;
                    }

                    string[] terms = token.Split(',');
                    var attribdef = (IAttributeDefinition)svc.ResolveName(terms[0]);
                    var polarity = terms[1] == "=";

                    var values = new object[terms.Length - 2];
                    for (int i = 2; i < terms.Length; i++)
                        values[i - 2] = attribdef.Coerce(terms[i]);

                    return new Term(attribdef, polarity, values);
                }
                catch (Exception ex)
                {
                    throw new FormatException("Invalid QueryFilter token " + token, ex);
                }
            }
        }

        public int Count
        {
            get { return _terms.Count; }
        }

        /// <summary>
        /// Replaces any existing term for the attribute outright, whereas Include and Exclude merge
        /// into it.
        /// </summary>
        public void Set(IAttributeDefinition attribdef, bool polarity, object value) 
        {
            _terms[attribdef] = new Term(attribdef, polarity, value);
        }

        public void Remove(IAttributeDefinition attribdef)
        {
            _terms.Remove(attribdef);
        }

        public void Include(IAttributeDefinition attribdef, object value)
        {
            SetTerm(true, attribdef, value);
        }

        public void Exclude(IAttributeDefinition attribdef, object value)
        {
            SetTerm(false, attribdef, value);
        }

        public void Exists(IAttributeDefinition attribdef)
        {
            Term term;
            // An existing term keeps the polarity it was built with; only its existence state
            // changes.
            if (!_terms.TryGetValue(attribdef, out term))
            {
                term = new Term(attribdef, true);
                _terms.Add(attribdef, term);
            }
            term.Exists();
        }

        public void NotExists(IAttributeDefinition attribdef)
        {
            Term term;
            if (!_terms.TryGetValue(attribdef, out term))
            {
                term = new Term(attribdef, false);
                _terms.Add(attribdef, term);
            }
            term.NotExists();
        }

        public Term this[IAttributeDefinition attribdef]
        {
            get
            {
                Term term;
                _terms.TryGetValue(attribdef, out term);
                return term;
            }
        }

        /// <summary>
        /// A live view of the dictionary values, so it reflects later changes to this filter.
        /// </summary>
        public ICollection<Term> Terms
        {
            get { return _terms.Values; }
        }

        /// <summary>
        /// Adds to the existing terms, and Dictionary.Add throws ArgumentException, unwrapped, when
        /// an attribute repeats or is already present; a null or empty token is ignored.
        /// Merge(string) replaces terms instead.
        /// </summary>
        public void FromToken(string token, INameResolver svc)
        {
            if (String.IsNullOrEmpty(token))
                return;

            string[] terms = token.Split('|');
            foreach (var term in terms)
            {
                var qt = Term.FromToken(term, svc);
                _terms.Add(qt.Definition, qt);
            }
        }

        /// <summary>
        /// Every error raised while parsing or resolving names is rethrown as FormatException
        /// carrying the token.
        /// </summary>
        public void FromToken2(string token, INameResolver svc)
        {
            try
            {
                _FromToken2(token, svc);
            }
            catch (Exception e)
            {
                throw new FormatException("Invalid QueryFilter token " + token, e);
            }
        }

        /// <summary>
        /// Walks the top-level children of the parse tree. Positive and all terms get polarity
        /// true, and negative and none terms get false. Positive and negative terms collect their
        /// value children, with Oid tokens kept as raw text and string values decoded and then
        /// coerced. All and none terms become existence terms through SetExists.
        /// </summary>
        private void _FromToken2(string token, INameResolver svc)
        {
            var ast = AttributeTokenParser.ParseFilter(token);
            for (AST child = ast.FirstChild; child != null; child = child.NextSibling)
            {
                bool polarity;
                switch (child.Type)
                {
                    case AttribTokLexer.POSITIVE_TERM:
                    case AttribTokLexer.ALL_TERM:
                        polarity = true;
                        break;
                    case AttribTokLexer.NEGATIVE_TERM:
                    case AttribTokLexer.NONE_TERM:
                        polarity = false;
                        break;
                    default:
                        throw new NotSupportedException("Unsupported Filter Term: " + child.Match);
                }

                AST ident = child.FirstChild;
                var attribdef = (IAttributeDefinition)svc.ResolveName(ident.Match);
                if (child.Type == AttribTokLexer.POSITIVE_TERM || child.Type == AttribTokLexer.NEGATIVE_TERM)
                {
                    IList<Object> values = new List<Object>();

                    for (AST value = ident.NextSibling; value != null; value = value.NextSibling)
                        switch (value.Type)
                        {
                            case AttribTokLexer.OID_TOKEN:
                                values.Add(value.Text);
                                break;
                            case AttribTokLexer.SINGLE_STR_VALUE:
                                values.Add(attribdef.Coerce(value.Text.FilterTokenDecode()));
                                break;
                            default:
                                throw new NotSupportedException("Unsupported Filter Value: " + value.Match);
                        }
                    // The list of values is passed as a single value to SetTerm, so it merges with
                    // any earlier term for the same attribute.
                    SetTerm(polarity, attribdef, values);
                }
                else
                {
                    SetExists(polarity, attribdef);
                }
            }
        }

        /// <summary>
        /// A term created here takes the given polarity, while an existing term keeps its own;
        /// either way its existence state is then set from polarity.
        /// </summary>
        private void SetExists(bool polarity, IAttributeDefinition attribdef)
        {
            Term term;

            if (!_terms.TryGetValue(attribdef, out term))
            {
                term = new Term(attribdef, polarity);
                _terms.Add(attribdef, term);
            }

            if (polarity)
                term.Exists();
            else
                term.NotExists();
        }

        /// <summary>
        /// The first value for an attribute creates the term. After that, positive values go
        /// through Include, which may drop the term, and negative values go through Exclude.
        /// </summary>
        private void SetTerm(bool polarity, IAttributeDefinition attribdef, object value)
        {
            Term term;
            if (!_terms.TryGetValue(attribdef, out term))
            {
                _terms.Add(attribdef, new Term(attribdef, polarity, value));
            }
            else
            {
                if (polarity)
                {
                    term.Include(value);
                    if (term.ReturnsAll)
                    {
                        // If we intersect to empty, then we return *everything*. Which means we don't need a filter for this term.
                        _terms.Remove(attribdef);
                    }
                }
               else
                {
                    term.Exclude(value);
                }
            }
        }

        public string Token
        {
            get { return _terms.Values.Join("|"); }
        }

        public string Token2
        {
            // Unlike Token, this maps each term to its Token2 and joins the results with ';'.
            get { return _terms.Values.Select(term => term.Token2).Join(";"); }
        }

        /// <summary>
        /// Each parsed term replaces any term for the same attribute. There is no empty check, so
        /// an empty token yields one empty piece and fails with FormatException.
        /// </summary>
        public void Merge(string token, INameResolver svc)
        {
            var terms = token.Split('|');
            foreach (var term in terms)
            {
                var qt = Term.FromToken(term, svc);
                _terms.Remove(qt.Definition);
                _terms.Add(qt.Definition, qt);
            }
        }

        /// <summary>
        /// Builds a new filter in which later filters override earlier ones per attribute. The Term
        /// instances are added as they are, so changing one in the result also changes it in its
        /// source filter.
        /// </summary>
        public static QueryFilter Merge(params QueryFilter[] filters)
        {
            var ret = new QueryFilter();
            foreach (var filter in filters)
                foreach (var term in filter.Terms)
                {
                    ret._terms.Remove(term.Definition);
                    ret._terms.Add(term.Definition, term);
                }

            return ret;
        }
    }
}
