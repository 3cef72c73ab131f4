/*
 * Describes a multivalue relation from an asset type to a member type that has no reciprocal
 * relation, and builds the SQL that reads it. SetSelect projects the members' IDs. CreateSubSelect
 * builds a subselect of members and, when the security scope has a scope relation and rights to
 * check, keeps only members whose EffectiveACL mask for that scope holds the required view rights.
 * InternalCreateRootOidSelect lists one asset's members by joining the owning asset type from the
 * ID column. Both of these apply the attribute filter last.
 */
using System.Collections;
using ElviRa.Localization;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    internal class ViewersRelationDefinition : AttributeDefinition
    {
        private readonly AssetType _relatedAssetType;

        /// <summary>
        /// The base receives the Relation type and a fixed set of flags; memberType becomes
        /// RelatedAssetType.
        /// </summary>
        public ViewersRelationDefinition(string name, AssetType assetType, AssetType memberType, bool isBasic)
            : base(name, assetType, AttributeType.Relation, false, true, null, null, null, null, isBasic, true)
        {
            _relatedAssetType = memberType;
        }

        /// <summary>
        /// Copies the member type when the definition is copied under a new name.
        /// </summary>
        public ViewersRelationDefinition(ViewersRelationDefinition original, string newname)
            : base(original, newname)
        {
            _relatedAssetType = original._relatedAssetType;
        }

        /// <summary>
        /// Copies the member type from the base definition when it is carried over to another asset
        /// type.
        /// </summary>
        public ViewersRelationDefinition(AssetType assettype, ViewersRelationDefinition basedef)
            : base(assettype, basedef)
        {
            _relatedAssetType = basedef._relatedAssetType;
        }

        public override bool IsMultivalue
        {
            get { return true; }
        }

        public override AssetType RelatedAssetType
        {
            get { return this._relatedAssetType; }
        }

        public override AttributeDefinition ReciprocalRelation
        {
            get { return null; }
        }

        public override void SetSelect(SelectBuilder builder, AttributeDefinition originator)
        {
            SelectBuilder related = SelectTo(builder, originator);

            SelectedAttribute selected = RelatedAssetType.IDAttribute.Enlist(related.ProjectionMain, originator);
            related.AddSelectedAttribute(selected);
        }

        public override SubSelectBuilder CreateSubSelect(SelectBuilder builder, AttributeDefinition originator, bool preserveIdentity)
        {
            AssetJoin mainjoin = builder.SelectionMain;
            FromClause.Field rootoid = mainjoin.MainTable["ID"];

            SubSelectBuilder sub = builder.CreateSubSelect(this.RelatedAssetType, originator, EffectiveMomentSlice(mainjoin.JoinMomentSlice), preserveIdentity ? rootoid : null);
            // Security is checked against the type reached through SecureViaRelation if there is
            // one, otherwise against this attribute's own asset type.
            AttributeDefinition security = this.AssetType.SecureViaRelation;
            AssetType scope = (security != null ? security.RelatedAssetType : this.AssetType);
            if (scope.SecurityScopeRelation != null)
            {
                // Skipped when the scope has no subtypes and a view mask of 0, since the required
                // mask would then be the constant 0.
                if (scope.HasTypes || scope.ViewRights.Mask != 0L)
                {
                    // Joins from the member back to the owning asset through the correlated root
                    // ID; promoting it to an inner join drops members that have no matching owner
                    // row.
                    AssetJoin scopejoin = sub.SelectionMain.JoinTo(sub.Correlation[builder.TranslateKey(rootoid)], this.AssetType, sub.SelectionMain.JoinMomentSlice);
                    scopejoin.MainTable.PromoteToInner();
                    AssetJoin securejoin = (security == null) ? scopejoin : security.JoinTo(scopejoin);
                    FromClause or = securejoin.MainTable;
                    FromClause ro = RelatedAssetType.EnlistAssetTable(sub.SelectionMain);
                    // The scope ID is evaluated through the scope relation on the secured asset,
                    // or on the owning asset when there is no security relation.
                    Expression scopeexpr = scope.SecurityScopeRelation.GetExpression(sub.SelectionStatement, new FromClauseWrapper(or), sub.Map, sub.Generate, sub.Instigator, securejoin.JoinMomentSlice, securejoin.AssetIdentity);
                    // A left join, so a member with no ACL row for the scope still appears, with a
                    // null mask.
                    JoinClause effectiveacl = or.LeftJoin("EffectiveACL", sub.Generate.Alias("SubselectEffectiveACL"));
                    effectiveacl.OnFieldEqual("MemberID", ro["ID"]);
                    effectiveacl.OnFieldEqual("ScopeID", scopeexpr);
                    Expression effectiveright = GetEffectiveViewRightsMask(scope, sub.SelectionStatement, or, sub.Map, sub.Generate, securejoin.JoinMomentSlice);
                    // A missing ACL row counts as mask 0. Example: a required mask of 5 (bits 1
                    // and 4) passes for RightsMask 7 but fails for 4 or when there is no row.
                    sub.SelectionStatement.Where(Predicate.AllBitsSet(Expression.IfNull(effectiveacl["RightsMask"], 0), effectiveright));
                }
            }

            this.ApplyAttributeFilter(sub.SelectionMain);

            return sub;
        }

        protected override SelectBuilder InternalCreateRootOidSelect(Oid rootoid, object momentslice, IDictionary filtercontext, Oid instigator)
        {
            // The select starts from the related member type, and each member is tied to the
            // owning asset joined from its ID.
            SelectBuilder build = new DaddySelectBuilder(this.RelatedAssetType, EffectiveMomentSlice(momentslice), instigator);
            build.FilterContext = filtercontext;
            AssetJoin join = build.SelectionMain.JoinFrom("ID", this.AssetType, build.SelectionMain.JoinMomentSlice);
            this.AssetType.EnlistAssetTable(join).PromoteToInner();
            // Limits the joined owning asset to the given root asset.
            AssetType.IDAttribute.SetCondition(true, rootoid, build.SelectionStatement, join);
            build.SelectionMain.SaveJoinedAsset(join);

            this.ApplyAttributeFilter(build.SelectionMain);

            return build;
        }

        protected JoinClause MiddleJoinFrom(AssetJoin relatedjoin, Expression momentslice)
        {
            FromClause ro = RelatedAssetType.EnlistAssetTable(relatedjoin);
            // ScopeID is compared with a constant zero expression, not with a scope derived from
            // an asset.
            Expression velexpr = Expression.Zero();
            JoinClause effectiveacl = ro.LeftJoin("EffectiveACL", relatedjoin.Generate.Alias("MiddleJoinEffectiveACL"));
            effectiveacl.OnFieldEqual("MemberID", ro["ID"]);
            effectiveacl.OnFieldEqual("ScopeID", velexpr);
            return effectiveacl;
        }

        // helper functions

        private static Expression GetEffectiveViewRightsMask(AssetType secureType, SelectStatement select, FromClause table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            // Without subtypes, the required mask is the type's own constant; with subtypes, it is
            // read for each row from the EffectiveViewRights column of the joined asset type
            // table.
            if (!secureType.HasTypes)
            {
                return secureType.ViewRights.Mask;
            }
            FromClause rsat = secureType.JoinAssetTypeTable(select, new FromClauseWrapper(table), map, generate, momentslice);
            return rsat["EffectiveViewRights"];
        }
    }
}
