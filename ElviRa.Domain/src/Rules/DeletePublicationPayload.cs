/*
 * When a publication's final asset state is Deleted, blanks the Value of the PublishedPayload row
 * keyed by its payload GUID, as a conditional cascading change.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class DeletePublicationPayload : RuleBase, IBusinessRule<IBusinessRuleContext>
    {
        private IAttributeDefinition _payloadGuid;
        private IAttributeDefinition _assetState;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _payloadGuid = meta.GetAttributeDefinition("Publication.Payload");
            _assetState = meta.GetAttributeDefinition("Publication.AssetState");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var deleteTest = ctx.Final(_assetState).EqualTo((byte)AssetState.Deleted);
            // Built with a null second argument and no history tracking, unlike the other
            // cascades; the row is kept and only its value is emptied.
            var deleteStatement = new UpdateStatement("PublishedPayload", null);
            deleteStatement.Key("ID", ctx.Final(_payloadGuid));
            deleteStatement.Update("Value", String.Empty);
            var stmt = new IfStatement(deleteTest, deleteStatement);

            ctx.AddCascadingChange(stmt);
        }
    }
}
