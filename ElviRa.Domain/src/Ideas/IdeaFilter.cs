/*
 * Turns filter terms on Ideas attributes into a text token for the Ideas query. Terms are added
 * through the two Attribute overloads and are all joined with and, since Or is not supported. Term
 * formats each comparison from the meta model's filter name, an operator and a quoted value.
 * ParamsTerm resolves its values from a filter context only when its token is read, so the context
 * can be set before or after its terms are added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;

namespace ElviRa.Domain.Ideas {
    internal class IdeaFilter : IFilter {
        private readonly IIdeaMetaModel _metaModel;
        private readonly IList<Term> _terms = new List<Term>();
        private IDictionary _filterContext;

        public IdeaFilter(IIdeaMetaModel metaModel) {
            _metaModel = metaModel;
        }

        public string Token {
            get {
                var tokens = new List<string>();
                // Terms with an empty token, such as a negated empty list, are left out. For
                // example, tokens a=1 and b=2 give (a=1 and b=2); a single token is returned bare,
                // and no tokens give null.
                tokens.AddRange(_terms.Select(term => term.Token).Where(token => !string.IsNullOrEmpty(token)));
                if(tokens.Count == 0) {
                    return null;
                }
                if(tokens.Count == 1) {
                    return tokens[0];
                }
                return "(" + string.Join(" and ", tokens.ToArray()) + ")";
            }
        }

        public void Attribute(OpType op, bool polarity, IAttributeDefinition attribdef, object value) {
            _terms.Add(new Term(_metaModel, op, polarity, attribdef, value));
        }

        public void Attribute(OpType op, bool polarity, IAttributeDefinition attribdef, IList values, IList<string> parameters) {
            var paramsTerm = new ParamsTerm(_metaModel, op, polarity, attribdef, values, parameters);
            // New parameter terms take the current context, and later context changes reach them
            // through SyncTermContext.
            paramsTerm.FilterContext = _filterContext;
            _terms.Add(paramsTerm);
        }

        public IFilter And {
            get {
                // Returning the same filter makes chained calls add more and-joined terms.
                return this;
            }
        }

        public IFilter Or {
            get {
                throw new NotSupportedException();
            }
        }

        public IDictionary FilterContext {
            set {
                _filterContext = value;
                SyncTermContext();
            }
        }

        private void SyncTermContext() {
            foreach(var term in _terms) {
                if(term is ParamsTerm) {
                    ((ParamsTerm)term).FilterContext = _filterContext;
                }
            }
        }

        public IEnumerable<Term> TermValues {
            get {
                // Only positive equality terms pass; negated terms and range terms are skipped.
                return _terms.Where(term => term.Polarity && term.Op == OpType.Equal);
            }
        }

        public class Term {
            public readonly OpType Op;
            public readonly bool Polarity;

            protected readonly IAttributeDefinition AttributeDefinition;
            protected readonly object Value;
            private readonly IIdeaMetaModel _metaModel;

            public Term(IIdeaMetaModel metaModel, OpType op, bool polarity, IAttributeDefinition attributeDefinition, object value) {
                _metaModel = metaModel;
                Op = op;
                Polarity = polarity;
                AttributeDefinition = attributeDefinition;
                Value = value;
            }

            public virtual string Token {
                get {
                    // Strings are also IEnumerable, so they are excluded here to be treated as one
                    // value rather than as a list of characters.
                    return (Value is IEnumerable && !(Value is string)) ? BuildToken((IEnumerable)Value) : BuildToken(Value);
                }
            }

            public string Name {
                get {
                    return AttributeDefinition.Token;
                }
            }

            public virtual string ValueToken {
                get {
                    // Unlike Token, this gives only the values, comma-joined without names,
                    // operators or coercion; for example, 5 and x give 5,"x".
                    return (Value is IEnumerable && !(Value is string)) ? ((IEnumerable)Value).Cast<object>().Select(ResolveValueToken).Join(",") : ResolveValueToken(Value);
                }
            }

            protected string BuildToken(IEnumerable values) {
                var tokens = new List<string>();
                foreach(var value in values) {
                    tokens.Add(BuildToken(value));
                }
                if(tokens.Count == 0) {
                    // An empty positive list becomes EmptySet. An empty negated list becomes an
                    // empty token, which IdeaFilter.Token then drops.
                    return Polarity ? EmptySet() : FullSet();
                }
                if(tokens.Count == 1) {
                    return tokens[0];
                }
                // For example, Equal with values 1 and 2 gives (X=1 or X=2), and the negated form
                // gives (X!=1 and X!=2).
                return "(" + string.Join(Polarity ? " or " : " and ", tokens.ToArray()) + ")";
            }

            private string FullSet() {
                return string.Empty;
            }

            private string EmptySet() {
                // Non-relation attributes get a test on both NULL and the empty string, while
                // relations get a single test on the null oid.
                return AttributeDefinition.AttributeType != AttributeType.Relation
                           ? BuildToken(DB.Null) + " and " + BuildToken(string.Empty) : BuildToken(ElviRa.Oid.Null);
            }


            protected string BuildToken(object value) {
                // Values are coerced to the attribute's type before formatting, so
                // ResolveValueToken sees typed values.
                value = AttributeDefinition.Coerce(value);
                var left = _metaModel.ResolveFilterName(AttributeDefinition);
                return left + ResolveOperationToken() + ResolveValueToken(value);
            }

            private string ResolveOperationToken() {
                switch(Op) {
                    case OpType.Equal:
                        return Polarity ? "=" : "!=";
                    case OpType.Greater:
                        // Negation flips the comparison: not greater becomes <=, and not less
                        // becomes >=. Any other operator throws.
                        return Polarity ? ">" : "<=";
                    case OpType.Less:
                        return Polarity ? "<" : ">=";
                }
                throw new NotSupportedException();
            }

            protected static string ResolveValueToken(object value) {
                if(value is Oid) {
                    var oid = (Oid)value;
                    // A null oid is written as its token, and any other oid as its key alone.
                    return oid.IsNull ? oid.Token : oid.Key.ToString();
                }
                if(value is string) {
                    // Embedded quotes are doubled, so say "hi" becomes "say ""hi""".
                    return string.Format("\"{0}\"", ((string)value).Replace("\"", "\"\""));
                }
                if(value == DB.Null) {
                    return "NULL";
                }
                return value.ToString();
            }
        }

        private class ParamsTerm : Term {
            private readonly IList Values;
            private readonly IList<string> Parameters;
            private IDictionary _filterContext;

            public ParamsTerm(IIdeaMetaModel model, OpType op, bool polarity, IAttributeDefinition attribdef, IList values, IList<string> parameters)
                    : base(model, op, polarity, attribdef, null) {
                Values = values;
                Parameters = parameters;
            }

            public override string Token {
                get {
                    // The base Value is null for this term; values come from the filter context
                    // each time the token is read.
                    return BuildToken(ResolvedValues);
                }
            }

            private IEnumerable ResolvedValues {
                get {
                    // Resolved again on every read of Token or ValueToken, so the result follows
                    // the current filter context; a null result is rejected.
                    var resolvedValues = FilterContextResolver.ResolveValues(Values, Parameters, AttributeDefinition, _filterContext);
                    if(resolvedValues == null) {
                        throw new NotSupportedException("Asset Identity Filtering not supported");
                    }
                    return resolvedValues;
                }
            }

            public override string ValueToken {
                get {
                    return ResolvedValues.Cast<object>().Select(ResolveValueToken).Join(",");
                }
            }

            public IDictionary FilterContext {
                set {
                    _filterContext = value;
                }
            }
        }
    }
}
