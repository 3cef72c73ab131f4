/*
 * Relates an asset to its creation audit record by having both audit join paths enlist the
 * creation audit. During an update, the original value is read once into a batch variable. That
 * variable is cached in the update map, so later calls reuse it instead of adding another query.
 * The final value falls back to the user making the change when the original is null. Search runs
 * through the creation asset audit and is narrowed by asset type only for downcast definitions.
 */
using System.Collections;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    internal class CreationAuditRelationDefinition : AuditRelationDefinition
    {
        public CreationAuditRelationDefinition(string name, AssetType assettype, AssetType parentassettype, string relatedtable, string relatedpkcolumn, string relatedcolumn, bool isbasic)
            : base(name, assettype, parentassettype, relatedtable, relatedpkcolumn, relatedcolumn, isbasic) { }

        public CreationAuditRelationDefinition(AssetType assettype, CreationAuditRelationDefinition basedef) : base(assettype, basedef) { }

        protected override JoinClause JoinAudit(AssetJoin join)
        {
            return join.EnlistCreationAudit();
        }

        protected override JoinClause JoinAudit(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            return EnlistCreationAudit(select, table, map, generate, momentslice);
        }

        protected override Expression InternalOriginalExpression(AssetUpdateBase update)
        {
            // The key pairs the token with "Original", so original and final expressions in the
            // same update share one variable and one lookup query.
            var key = new Pair(Token, "Original");
            var original = (Variable)update.Map[key];

            if (original == null)
            {
                original = update.Batch.Variable(update.Generate.Alias("old_" + Token), DbType);
                update.Map.Add(key, original);
                var query = new SimpleSelectStatement();
                // The asset table is enlisted with a null moment slice, and the row is then
                // filtered to the updated asset's ID.
                var source = AssetType.EnlistTable(query, update.Map, update.Generate, Expression.Null());
                source.OnFieldEqual("ID", update.ID);
                query.Assign(original, GetField(query, source, update.Map, update.Generate, Expression.Null()));
                // The assignment query is queued with the new-value assignments, so the variable
                // is filled within the same batch.
                update.AddNewValueAssignment(query);
            }

            return original;
        }

        protected override Expression InternalFinalExpression(AssetUpdateBase update)
        {
            // When the stored original is null, the value becomes update.ChangedBy. Otherwise the
            // existing creation value is kept unchanged.
            return Expression.IfNull(InternalOriginalExpression(update), update.ChangedBy);
        }

        public override SearchBuilder FindRelated(SearchBuilder searchBuilder)
        {
            SearchBuilder.IRelatedSearchBuilder builder = searchBuilder.SearchAssetAudit("CreationAssetAudit", RelatedTable, RelatedPKColumn, RelatedColumn);
            // Only a downcast definition adds the asset filter, using the related type's table, so
            // a base definition searches every audited asset.
            if (IsDowncast)
            {
                builder.ByAsset(RelatedAssetType.ReadTableNow);
            }
            return builder.RelatedSearchBuilder;
        }
    }
}
