/*
 * When a saved view's final asset state is Deleted, queues an insert into PublishedPayload for the
 * view's payload, recording the audit, the current date and an empty value.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class SavedViewDeletePublishedPayload : RuleBase, IBusinessRule {
		IAttributeDefinition AssetStateDef;
		IAttributeDefinition PayloadDef;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			AssetStateDef = meta.GetAttributeDefinition("Label.AssetState");
			PayloadDef = meta.GetAttributeDefinition("SavedView.Payload");
		}

		public void Process(IBusinessRuleContext ctx) {
			InsertStatement insert = GetInsertStatement(ctx);
			// The insert is wrapped in an IfStatement, so the Deleted check goes into the
			// statement itself and the insert runs only when it holds.
			IfStatement ifClosed = new IfStatement(ctx.Final(AssetStateDef).EqualTo((Expression)(byte)AssetState.Deleted));
			ifClosed.Statements.Add(insert);
			ctx.AddCascadingChange(ifClosed);
		}

		private InsertStatement GetInsertStatement(IBusinessRuleContext ctx) {
			InsertStatement insert = new InsertStatement("PublishedPayload");
			insert.Insert("Type", "SavedView");
			insert.Insert("ID", ctx.Final(PayloadDef));
			insert.Insert("AuditID", ctx.Audit);
			insert.Insert("Value", "");
			insert.Insert("PublishDate", Expression.CurrentDate());
			return insert;
		}
	}
}
