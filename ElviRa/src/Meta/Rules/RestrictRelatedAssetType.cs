using System;
using System.Collections.Generic;
using ElviRa.Relational;

namespace ElviRa.Meta.Rules {
    /// <remarks>
    /// <para>
    /// 	<strong>RestrictRelatedAssetType Rule</strong>
    /// </para>
    /// <para>
    /// Restricts the subtypes in a relation to a subset of the allowable subtypes in the Base.
    /// The <c>initializer</c> takes the form <c>RelationName|TypeName</c> 
    /// where <c>RelationName</c> is the name (or token) of the <c>AttributeDefinition</c> 
    /// for the relation and <c>TypeName</c> is the name (or token) of the <c>AssetType</c>
    /// that can be linked by the relation.
    /// </para>
    /// </remarks>
    //FR: Given that a relational attribute can point to any subtype
    //	This rule restricts the relation to subtypes of X, instead of allowing any subtypes of the base
    public class RestrictRelatedAssetType : RuleBase, IBusinessRule {
        private readonly IList<IAssetType> _types = new List<IAssetType>();
        private IAttributeDefinition _relation;

        /// <summary>
        /// Initializer is "Relation|TypeA,TypeB": exactly one '|' is allowed, and more or fewer
        /// throws ArgumentException.
        /// </summary>
        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            string[] init = initializer.Split('|');
            if (init.Length != 2) {
                throw new ArgumentException("RelationDefinition|RelatedTypeDefinition[,RelatedTypeDefinition]", "initializer");
            }
            _relation = meta.GetAttributeDefinition(init[0]);
            IAssetType basetype = _relation.RelatedAssetType;
            string[] names = init[1].Split(',');
            foreach (string type in names) {
                IAssetType subtype = meta.GetAssetType(type);
                // Each listed type must be the relation's related type or derive from it.
                // Otherwise initialization fails.
                if (!subtype.Is(basetype)) {
                    throw new ArgumentOutOfRangeException("initializer", string.Format("{0} is not {1}", subtype.Token, basetype.Token));
                }
                _types.Add(subtype);
            }
        }

        public void Process(IBusinessRuleContext ctx) {
            // Only multi-value relations are handled. A single-value relation fails at process
            // time, not at initialization.
            if (!_relation.IsMultivalue) {
                throw new NotImplementedException("Left as an excercise for the reader. See EnforceRelatedAssetType for an example.");
            }
            ListExpression added = ctx.Added(_relation);
            // Only added IDs are tested, and removals never trigger this rule. An empty add list
            // adds no statements.
            if (added.Items.Count > 0) {
                Vector v = new Vector(added);
                SimpleSelectStatement select = new SimpleSelectStatement();
                FromClause a = select.From(v, ctx.Generate.Alias("added_" + _relation.Token));
                select.Where(Predicate.IsNotNull(a[v.FieldName]));
                foreach (IAssetType type in _types) {
                    SimpleSelectStatement oftype = new SimpleSelectStatement();
                    FromClause t = ctx.EnlistAssetTable(type, oftype, null);
                    t.OnFieldEqual("ID", a[v.FieldName]);
                    select.Where(Predicate.NotExists(oftype));
                }
                // One prevalidation: it fails when an added ID is in none of the listed types'
                // tables. Null entries are ignored.
                ctx.AddPrevalidation(ConditionalThrow(Predicate.Exists(select)));
            }
        }
    }
}
