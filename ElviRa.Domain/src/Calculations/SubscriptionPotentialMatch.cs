/*
 * Filters subscriptions to those whose subscriber could see a given related asset, as a relation
 * calculation whose related token comes from the initializer. It cannot be evaluated as a value,
 * so callers must go through BuildPredicate, which accepts only a positive equality test against
 * an Oid. The predicate joins the subscriber's effective ACL to the asset's security scope,
 * reached directly or through the type's secure-via relation, and requires those rights to cover
 * the view rights.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Security;

namespace ElviRa.Domain.Calculations {
    public class SubscriptionPotentialMatch : IAttributeCalculation, IRelationCalculation, IPredicateBuilderCalculation {
        private IAttributeDefinition _subscriber;
        private string _relatedAssetToken;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _subscriber = assetType.GetAttributeDefinition("Subscriber");
            // The initializer string is taken as the related asset token unchanged.
            _relatedAssetToken = initializer;
        }

        public AttributeType ResultType {
            get { return AttributeType.Relation; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            throw new NotSupportedException();
        }

        public string RelatedAssetToken {
            get { return _relatedAssetToken; }
        }

        public Predicate BuildPredicate(OpType op, bool polarity, object value, ICalculationContext ctx) {
            // Only positive equality with an Oid is handled; any other operator, negated polarity
            // or value type throws.
            if (op != OpType.Equal || !polarity || !(value is Oid)) {
                throw new NotSupportedException();
            }

            var related = (Oid) value;

            if (!related.AssetType.Is(ctx.RelatedType)) {
                throw new NotSupportedException();
            }

            var via = related.AssetType.SecureViaRelation;
            var indirect = via != null;
            var scoped = indirect ? via.RelatedAssetType : related.AssetType;

            // Types with no security scope, or with no subtypes and a zero view-rights mask, need
            // no check, so every subscription matches.
            if (scoped.SecurityScopeRelation == null || !(scoped.HasTypes || scoped.ViewRights.Mask != 0)) {
                return Predicate.True();
            }

            var rootJoin = ctx.Table.Unwrapped;
            var aclJoin = rootJoin.LeftJoin("EffectiveACL", ctx.Generate.Alias("EffectiveACL"));

            aclJoin.On(Predicate.Equal(aclJoin["MemberID"], ctx.GetExpression(_subscriber)));

            // Direct security needs an ACL row, so the join becomes inner; with indirection it
            // stays left so directly owned assets can still pass below.
            if (!indirect) {
                aclJoin.PromoteToInner();
            }

            var scopeJoin = ctx.EnlistTable(ctx.RelatedType, rootJoin);

            scopeJoin.OnFieldEqual("ID", Expression.Infer(related.Key));

            var viaJoin = indirect ? ctx.JoinTo(via, scopeJoin).Unwrapped : scopeJoin;

            viaJoin.OnFieldEqual("SecurityScopeID", aclJoin["ScopeID"]);
            viaJoin.PromoteToInner(rootJoin);

            // create viewable types check
            Expression viewRight = scoped.ViewRights.Mask;

            if (scoped.HasTypes) {
                var assetTypeJoin = viaJoin.InnerJoin("AssetType_Now", ctx.Generate.Alias("AssetType"));
                assetTypeJoin.OnFieldEqual("Name", viaJoin["AssetType"]);

                viewRight = assetTypeJoin["ViewRights"];
            }

            if (!indirect) {
                return Predicate.AllBitsSet(aclJoin["RightsMask"], viewRight);
            }

            return Predicate.Or(
                // skip acl check for directly owned assets
                Predicate.IsNull(viaJoin["SecurityScopeID"]),
                // restrict indirection with privileges check
                Predicate.AllBitsSet(Expression.IfNull(aclJoin["RightsMask"], Expression.Zero()), viewRight));
        }
    }
}
