/*
 * Builds filter predicates from terms whose values may come partly from a context dictionary at
 * query time. ParamAttributeFilterTerm keeps literal values and parameter keys, and
 * FilterContextResolver turns them into coerced values, asset identity or a polarity flip. And and
 * Or groups nest terms and combine the predicates their children build into one logic predicate.
 * The where group writes those predicates straight into a select statement's WHERE clause.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Meta {
    internal class ParamAttributeFilterTerm : AttributeFilterTerm {
        /// <summary>
        /// Context keys read when the term is built; "$" alone means asset identity and "$Search"
        /// alone means the raw search value.
        /// </summary>
        private readonly IList<string> Parameters;

        private IList Values {
            get { return (IList)_value; }
        }

        public ParamAttributeFilterTerm(OpType op, bool polarity, AttributeDefinition attribdef, IList values,
                                        IList<string> parameters)
            : base(op, polarity, attribdef, values) {

            Parameters = parameters;
        }

        protected ParamAttributeFilterTerm(ParamAttributeFilterTerm original) : base(original) {
            Parameters = original.Parameters;
        }

        public override FilterTerm Clone() {
            return new ParamAttributeFilterTerm(this);
        }

        public override bool UsesAssetIdentity
        {
            get { return FilterContextResolver.UsesAssetIdentity(Values, Parameters); }
        }

        protected override object GetValue(IDictionary context, Relational.Expression assetIdentity) {
            // The search value goes back as it is, with no '!' stripping and no coercion.
            if (Values.Count == 0 && Parameters.Count == 1 && "$Search" == Parameters[0]) {
                return context["$Search"];
            }

            // ResolveValues returns null only for the "$" case, so that case falls through to the
            // identity expression passed in.
            object value = FilterContextResolver.ResolveValues(Values, Parameters, Definition, context);

            if (value == null) {
                value = assetIdentity;
            }

            return value;
        }

        public override bool ReversesPolarity(IDictionary context) {
            return FilterContextResolver.ReversesPolarity(Parameters, Definition, context);
        }

        protected override bool ShouldApplyFilter(object value) {
            // An empty collection, e.g. no literals and every context key null, drops the term.
            // Any non-collection value is applied, including null.
            return !(value is ICollection) || ((ICollection)value).Count > 0;
        }
    }

    public static class FilterContextResolver {
        public static readonly char ReversePolarityPrefix = '!';

        public static readonly char ExistOperator = '∃';
        public static readonly char NotExistOperator = '∄';

        public static readonly AttributeType[] PolarityReversableAttributeTypes = new[]
                                                                                  { AttributeType.Relation, AttributeType.AssetType, AttributeType.State };

        /// <summary>
        /// Removes one leading '!' from a string, e.g. "!Open" becomes "Open", and only for
        /// relation, asset-type and state attributes. ReversesPolarity reports that prefix, so the
        /// value itself must not carry it.
        /// </summary>
        private static object StripNotPrefix(object v, IAttributeDefinition definition) {
            if (PolarityReversableAttributeTypes.Contains(definition.AttributeType)) {
                var sv = v as string;
                if (!string.IsNullOrEmpty(sv) && sv[0] == ReversePolarityPrefix) {
                    sv = sv.Substring(1);
                    return sv;
                }
            }

            return v;
        }

        public static IEnumerable ResolveValues(IList values, IList<string> parameters,
                                                IAttributeDefinition definition,
                                                IDictionary filterContext) {
            // This check comes before the null check, so the asset-identity case needs no context.
            if (UsesAssetIdentity(values, parameters)) {
                return null;
            }

            if (filterContext == null) {
                throw new System.ArgumentNullException(nameof(filterContext));
            }

            // Literal values come first, then context values in parameter order.
            var v = new ArrayList(values.Count + parameters.Count);

            foreach (var val in values) {
                v.Add(val);
            }

            foreach (var key in parameters) {
                var incoming = filterContext[key];

                // A key whose context value is null adds nothing, so an absent parameter narrows
                // nothing.
                if (incoming == null) {
                    continue;
                }

                // A string is not an ICollection, so it is taken as one value. Arrays and lists
                // add each element after stripping and coercion.
                if (incoming is ICollection incomingColl) {
                    foreach (var val in incomingColl) {
                        var stripped = StripNotPrefix(val, definition);
                        v.Add(definition.Coerce(stripped));
                    }
                } else {
                    var stripped = StripNotPrefix(incoming, definition);
                    v.Add(definition.Coerce(stripped));
                }
            }

            return v;
        }

        public static bool UsesAssetIdentity(IList values, IList<string> parameters) {
            // True only for no literal values and exactly the one parameter "$".
            return values.Count == 0 && parameters.Count == 1 && "$" == parameters[0];
        }

        /// <summary>
        /// Only the first parameter's context value decides polarity, and for an array only its
        /// first element; e.g. { "!Open", "Closed" } reverses the whole term. As in
        /// StripNotPrefix, only relation, asset-type and state attributes honour the "!".
        /// </summary>
        public static bool ReversesPolarity(IList<string> parameters, IAttributeDefinition definition, IDictionary filterContext) {
            if (!PolarityReversableAttributeTypes.Contains(definition.AttributeType)) {
                return false;
            }

            if (parameters.Count > 0) {
                var key = parameters[0];
                if (filterContext != null && filterContext.Contains(key)) {
                    var raw = filterContext[key];

                    string strVal = string.Empty;

                    // A value that is neither a string nor a string[] leaves strVal empty, so the
                    // term is not reversed.
                    if (raw is string) {
                        strVal = filterContext[key] as string;
                    } if (raw is string[] rawOptions) {
                        if (rawOptions.Length > 0 && rawOptions[0] != null) {
                            strVal = rawOptions[0];
                        }
                    }

                    // The empty default makes a missing or null first element return false.
                    return strVal.Length > 0 && strVal[0] == ReversePolarityPrefix;
                }
            }

            return false;
        }
    }

    internal abstract class FilterTermGroup : FilterTerm, IFilter {
        public readonly FilterTermCollection Terms = new FilterTermCollection();

        protected FilterTermGroup() {}

        protected FilterTermGroup(FilterTermGroup original) {
            // Each child is cloned, so a cloned group shares no terms with the original.
            foreach (FilterTerm t in original.Terms) {
                FilterTerm newterm = t.Clone();
                Terms.Add(newterm);
            }
        }

        /// <summary>
        /// Children that build no predicate are skipped. An empty result gives null, so an empty
        /// group adds no clause to its parent.
        /// </summary>
        public override Relational.Predicate BuildPredicate(SelectBuilder builder) {
            var newgrp = MyPredicate;

            foreach (FilterTerm t in Terms) {
                var newpred = t.BuildPredicate(builder);
                if (newpred != null) {
                    newgrp.Terms.Add(newpred);
                }
            }

            return newgrp.Terms.Count > 0 ? newgrp : null;
        }

        public override bool UsesAssetIdentity {
            // One child needing asset identity is enough to mark the whole group.
            get { return Terms.Any(term => term.UsesAssetIdentity); }
        }

        public override bool ReversesPolarity(IDictionary context) {
            return Terms.Any(term => term.ReversesPolarity(context));
        }

        protected abstract Relational.LogicPredicate MyPredicate { get; }

        public abstract IFilter And { get; }
        public abstract IFilter Or { get; }
        protected abstract FilterTermGroup MakeOther { get; }

        public void Attribute(OpType op, bool polarity, IAttributeDefinition attribdef, object value) {
            // The definition must be an AttributeDefinition, or the cast throws.
            Terms.Add(new AttributeFilterTerm(op, polarity, (AttributeDefinition)attribdef, value));
        }

        public void Attribute(OpType op, bool polarity, IAttributeDefinition attribdef, IList values, IList<string> parameters) {
            // Without parameters the values list becomes a plain term's value.
            Terms.Add(parameters != null && parameters.Count > 0
                          ? new ParamAttributeFilterTerm(op, polarity, (AttributeDefinition)attribdef, values, parameters)
                          : new AttributeFilterTerm(op, polarity, (AttributeDefinition)attribdef, values));
        }

        /// <summary>
        /// Each read adds a new opposite-kind group to Terms and returns it. Calling And on an Or
        /// group nests an And group inside it; calling Or twice adds two separate Or groups.
        /// </summary>
        protected FilterTermGroup OtherGroup {
            get {
                FilterTermGroup other = MakeOther;
                Terms.Add(other);
                return other;
            }
        }

        /// <summary>
        /// Same combining rule as the builder overload, passing the join, alias and identity
        /// context through to every child.
        /// </summary>
        public override Relational.Predicate BuildPredicate(Relational.SelectStatement select, FromClauseWrapper relatedtable, IDictionary map,
                                                            Relational.AliasGenerator generate, Relational.Expression instigator, Relational.Expression momentslice, Relational.Expression assetIdentity) {
            Relational.LogicPredicate newgrp = MyPredicate;

            foreach (FilterTerm t in Terms) {
                Relational.Predicate newpred = t.BuildPredicate(select, relatedtable, map, generate, instigator, momentslice, assetIdentity);
                if (newpred != null) {
                    newgrp.Terms.Add(newpred);
                }
            }

            return newgrp.Terms.Count > 0 ? newgrp : null;
        }
    }

    internal class AndFilterTermGroup : FilterTermGroup {
        public AndFilterTermGroup() {}

        protected AndFilterTermGroup(AndFilterTermGroup original) : base(original) {}

        public override FilterTerm Clone() {
            return new AndFilterTermGroup(this);
        }

        protected override Relational.LogicPredicate MyPredicate {
            // A new And predicate on each read, so every build starts empty.
            get { return Relational.Predicate.And(null); }
        }

        public override IFilter And {
            // And on an And group adds to this group, with no nesting.
            get { return this; }
        }

        public override IFilter Or {
            // Or here adds a nested Or group to this And group.
            get { return OtherGroup; }
        }

        protected override FilterTermGroup MakeOther {
            get { return new OrFilterTermGroup(); }
        }
    }

    internal class OrFilterTermGroup : FilterTermGroup {
        public OrFilterTermGroup() {}

        protected OrFilterTermGroup(OrFilterTermGroup original) : base(original) {}

        public override FilterTerm Clone() {
            return new OrFilterTermGroup(this);
        }

        protected override Relational.LogicPredicate MyPredicate {
            // A new Or predicate on each read, so every build starts empty.
            get { return Relational.Predicate.Or(null); }
        }

        public override IFilter Or {
            get { return this; }
        }

        public override IFilter And {
            // And here adds a nested And group to this Or group.
            get { return OtherGroup; }
        }

        protected override FilterTermGroup MakeOther {
            get { return new AndFilterTermGroup(); }
        }
    }

    /// <summary>
    /// Root group for a select: its predicates are added to the statement's own WHERE clause.
    /// </summary>
    internal class WhereFilterTermGroup : AndFilterTermGroup {
        public readonly Relational.SelectStatement SelectStatement;

        public override FilterTerm Clone() {
            // It is tied to one select statement, so it cannot be cloned.
            throw new System.NotSupportedException();
        }

        public WhereFilterTermGroup(Relational.SelectStatement select) {
            SelectStatement = select;
        }

        protected override Relational.LogicPredicate MyPredicate {
            // Returns the existing WHERE clause, not a new one. Each BuildPredicate call appends
            // to it, so calling it twice adds the terms twice.
            get { return SelectStatement.WhereClause; }
        }
    }
}
