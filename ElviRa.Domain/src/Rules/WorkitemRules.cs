/*
 * Four rules on workitems and bundles. One copies a workitem's final Team to its direct children.
 * Another, when a workitem reaches Closed, inserts an InactivateExecuted event row for each child
 * still below Closed. Closing a bundle also closes other live bundles with the same package
 * reference and version, and a primary workitem may not be added to its own affected lists. Each
 * rule builds statements or predicates from attribute definitions resolved in InternalInitialize
 * and queues them on the context as cascading changes or postvalidations.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	/// <summary>Workitem fanout InactivateExecuted Event</summary>
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
	public class WorkitemPropagateInactivateExecuted : RuleBase, IBusinessRule
	{
		private IAttributeDefinition State;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			State = meta.GetAttributeDefinition("Workitem.AssetState");
		}

		/// <summary>Binds Workitem Parent Changes to their children</summary>
		public void Process(IBusinessRuleContext ctx)
		{
			// Selects this workitem's children that are still below Closed. Each selected row
			// becomes one inserted event-log row carrying the current audit.
			var childQ = new SimpleSelectStatement();
			FromClause childT = childQ.From("Workitem_Now", "W");
			JoinClause childB = childT.Join("BaseAsset_Now", "B");
			childB.OnFieldEqual("ID", childT["ID"]);
			childQ.WhereEqual(childT["ParentID"], ctx.ID);
			childQ.Where(Predicate.LessThan(childB["AssetState"], (byte)AssetState.Closed));
			var evt = new InsertStatement(childQ, ctx.EventLog);
			evt.Insert("AuditID", ctx.Audit);
			evt.Insert("AssetType", childT["AssetType"]);
			evt.Insert("AssetID", childT["ID"]);
			// The event name is the child's asset type followed by a fixed suffix, so an AssetType
			// of Story gives Story.InactivateExecuted.
			evt.Insert("EventName",  Expression.Concatenation(childT["AssetType"], Expression.Literal(".InactivateExecuted", DbType.AnsiStringFixedLength)));

			//Only dispatch the event to children if the parent was be archived.
			ctx.AddCascadingChange(new IfStatement(Predicate.Equal(ctx.Final(State), (byte)AssetState.Closed), evt));
		}

	}

/// <summary>Bundle Inactivation</summary>
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
	public class BundlePropagateInactivate : RuleBase, IBusinessRule
	{
		/// <summary>
		/// Closed held as an Expression so the same value serves as both the compared state and the
		/// new AssetState.
		/// </summary>
		private readonly Expression _closed = (byte)AssetState.Closed;

		private IAttributeDefinition _assetState;
		private IAttributeDefinition _assetVersion;
		private IAttributeDefinition _assetRevision;
		private IAttributeDefinition _assetReference;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_assetState = meta.GetAttributeDefinition("Bundle.AssetState");
			_assetVersion = meta.GetAttributeDefinition("Bundle.PackageVersion");
			_assetRevision = meta.GetAttributeDefinition("Bundle.PackageRevision");
			_assetReference = meta.GetAttributeDefinition("Bundle.PackageReference");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			// If the bundle is being closed
			Predicate inactivated = ctx.Final(_assetState).EqualTo(_closed);

			// Create an update statement for other bundles that relate
			UpdateStatement upd = ctx.UpdateStatementWithHistoryTracking("BaseAsset_Now");
			upd.Update("AuditBegin", ctx.Audit);
			upd.Update("AssetState", _closed);

			// The inner join limits the update to BaseAsset rows that are bundles, matched by ID,
			// below Dead, and sharing this bundle's final package reference and version. The null
			// branch lets two missing versions count as the same.
			JoinClause other = upd.UpdateTable.InnerJoin("Bundle_Now");

			other.On(Predicate.And(
				Predicate.Equal(upd["ID"], other["ID"]),
				Predicate.LessThan(upd["AssetState"], (byte) AssetState.Dead),
				// The history bundles have the same package name
				Predicate.Equal(other["PackageReference"], ctx.Final(_assetReference)),
				// and if versions are set they're the same.
				Predicate.Or(
					Predicate.Equal(other["PackageVersion"], ctx.Final(_assetVersion)),
					Predicate.And(
						Predicate.IsNull(other["PackageVersion"]),
						Predicate.IsNull(ctx.Final(_assetVersion)))))
				);

			ctx.AddCascadingChange(new IfStatement(inactivated, upd));
		}
	}

	/// <summary>Propagates a Workitem's Team to its children</summary>
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
	public class WorkitemPropagateTeamToChildren : RuleBase, IBusinessRule 
	{
		private IAttributeDefinition WorkitemTeam;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			WorkitemTeam = meta.GetAttributeDefinition("Workitem.Team");
		}

		/// <summary>Binds Workitem Parent Changes to their children</summary>
		public void Process(IBusinessRuleContext ctx)
		{
			// Touches only direct children whose ParentID equals this workitem's ID.
			UpdateStatement childUpd = ctx.UpdateStatementWithHistoryTracking("Workitem_Now");
			childUpd.Update("AuditBegin", ctx.Audit);
			childUpd.Update("TeamID", ctx.Final(WorkitemTeam));
			childUpd.WhereFieldEqual("ParentID", ctx.ID);
			ctx.AddCascadingChange(childUpd);
		}
	}

	/// <summary>A PrimaryWorkitem can't point to itself as AffectedByDefects or AffectedPrimaryWorkitems</summary>
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
	internal class PrimaryWorkitemCannotAffectSelf : RuleBase, IBusinessRule
	{
		private IAttributeDefinition _affectedby;
		private IAttributeDefinition _affects;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_affectedby = meta.GetAttributeDefinition("PrimaryWorkitem.AffectedByDefects");
			_affects = meta.GetAttributeDefinition("Defect.AffectedPrimaryWorkitems");
		}
		public void Process(IBusinessRuleContext ctx)
		{
			// Each list is checked only when something was added to it, so no In predicate over an
			// empty list is emitted, and entries already present are not rechecked.
			ListExpression affectedBy = ctx.Added(_affectedby);
			if (affectedBy.Items.Count > 0)
			{
				ctx.AddPostvalidation(ConditionalThrow(Predicate.In(ctx.ID, affectedBy)));
			}

			ListExpression affects = ctx.Added(_affects);
			if (affects.Items.Count > 0)
			{
				ctx.AddPostvalidation(ConditionalThrow(Predicate.In(ctx.ID, affects)));
			}
		}
	}
}
