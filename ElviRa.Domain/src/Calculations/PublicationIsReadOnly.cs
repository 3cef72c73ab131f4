/*
 * Marks a publication read-only unless the requesting user is its Author or holds every
 * ManageMembers privilege bit through their default role. The privilege test is a subquery joining
 * the instigator's Member_Now row to the Role_Now row of their DefaultRoleID.
 */
using System;
using System.Data;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class PublicationIsReadOnly : IAttributeCalculation {
        private Expression _requiredprivileges;
        private IAttributeDefinition _publisher;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            // Stored as an Int64 literal for the bitwise comparison in the subquery.
            _requiredprivileges = Expression.Literal(meta.Privileges("ManageMembers").Mask, DbType.Int64);
            
            // Resolved from the meta model by qualified name; assetType is not used.
            _publisher = meta.GetAttributeDefinition("Publication.Author");
        }

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            var subselect = new SimpleSelectStatement();
            var memberRole = subselect.From("Member_Now");
            memberRole.OnFieldEqual(ModelBaseAssetDetails.AssetIDAttribute, ctx.Instigator);
            var userRole = memberRole.Join("Role_Now");
            userRole.OnFieldsEqual(ModelBaseAssetDetails.AssetIDAttribute, "DefaultRoleID");
            // All required bits must be present in the role's PrivilegesMask for a row to match.
            subselect.Where(Predicate.AllBitsSet(userRole["PrivilegesMask"], _requiredprivileges));

            // Both clauses must hold for a read-only result, so being the author or having the
            // privilege is enough to allow editing.
            return Predicate.And(Predicate.NotEqual(ctx.Instigator, ctx.GetExpression(_publisher)), Predicate.NotExists(subselect));
        }
    }
}
