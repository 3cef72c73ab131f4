/*
 * When a change sets an epic's planned release, cascades the new release to the epic's descendant
 * epics and to its descendant primary workitems that are not test sets. This is done through two
 * history-tracked update statements queued as cascading changes. Each update joins current
 * super-hierarchy links that have this epic as ancestor. It also joins the base asset row to get
 * each row's state and security scope, and left-joins the changing member's effective rights on
 * that scope. A row changes only if it is below Closed, the member holds the needed edit rights,
 * and its release is empty or still equals the epic's original release.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class EpicPropagateReleaseToDescendants : RuleBase
	{
		private readonly Expression _closed = (byte)AssetState.Closed;
		/// <summary>
		/// Compared with the AssetType column so that test-set rows are left unchanged.
		/// </summary>
		private static readonly Expression _testSetType = Expression.Ansi("TestSet").DoNotParameterize();
		private IAttributeDefinition _epicRelease;
		private Expression _editStoriesRights;
		private Expression _editDefectRights;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_epicRelease = meta.GetAttributeDefinition("Epic.PlannedRelease");
			_editStoriesRights = meta.Rights("EditStories").Mask;
			_editDefectRights = meta.Rights("EditDefects").Mask;
		}

		public void Process(IBusinessRuleContext ctx)
		{
			// Without a new release value in this change there is nothing to propagate.
			if (!ctx.HasNewValue(_epicRelease))
				return;

			var newRelease = ctx.Final(_epicRelease);
			var originalRelease = ctx.Original(_epicRelease);

			UpdateEpicDescendants(ctx, newRelease, originalRelease);
			UpdatePrimaryWorkitemDescendants(ctx, newRelease, originalRelease);
		}

		private void UpdateEpicDescendants(IBusinessRuleContext ctx, Expression newRelease, Expression originalRelease)
		{
			UpdateStatement updateStatement = ctx.UpdateStatementWithHistoryTracking("Epic_Now");

			// Each updated row is stamped with this change's audit.
			updateStatement.Update("AuditBegin", ctx.Audit);
			updateStatement.Update("PlannedReleaseID", newRelease);

			JoinClause superHierarchy = updateStatement.UpdateTable.Join("WorkitemSuperHierarchy", ctx.Generate.Alias("L"));
			superHierarchy.OnFieldsEqual("DescendantID", "ID");
			superHierarchy.OnFieldEqual("AncestorID", ctx.ID);
			// Only links with no AuditEnd are followed, which keeps ended hierarchy links out.
			superHierarchy.OnFieldIsNull("AuditEnd");

			JoinClause baseAsset = updateStatement.UpdateTable.Join("BaseAsset_Now", ctx.Generate.Alias("B"));
			baseAsset.OnFieldsEqual("ID", "ID");

			// The left join keeps rows that have no rights entry; IfNull turns their mask into
			// zero, so they pass only when the required mask is zero.
			JoinClause effectiveAcl = baseAsset.LeftJoin("EffectiveACL", ctx.Generate.Alias("ACL"));
			effectiveAcl.OnFieldEqual("MemberID", ctx.ChangedBy);
			effectiveAcl.OnFieldEqual("ScopeID", baseAsset["SecurityScopeID"]);

			updateStatement.Where(
				Predicate.AllBitsSet(Expression.IfNull(effectiveAcl["RightsMask"], Expression.Zero()), _editStoriesRights));

			// A distance above zero keeps only rows below the epic, so any zero-distance link
			// cannot pick up the epic itself.
			updateStatement.Where(Predicate.GreaterThan(superHierarchy["Distance"], Expression.Zero()));
			updateStatement.Where(Predicate.LessThan(baseAsset["AssetState"], _closed));
			// The epic's own original release is passed in, so descendants that had drifted to a
			// different release are not overwritten.
			updateStatement.Where(this.BuildReleaseUpdatePredicate(updateStatement, "PlannedReleaseID", originalRelease));

			ctx.AddCascadingChange(updateStatement);
		}

		private void UpdatePrimaryWorkitemDescendants(IBusinessRuleContext ctx, Expression newRelease, Expression originalRelease)
		{
			UpdateStatement updateStatement = ctx.UpdateStatementWithHistoryTracking("PrimaryWorkitem_Now");

			updateStatement.Update("AuditBegin", ctx.Audit);
			updateStatement.Update("ReleaseID", newRelease); 
			// Test sets are excluded before the join conditions are added.
			updateStatement.Where(Predicate.NotEqual(updateStatement["AssetType"], _testSetType));

			JoinClause superHierarchy = updateStatement.UpdateTable.Join("WorkitemSuperHierarchy", ctx.Generate.Alias("L"));
			superHierarchy.OnFieldsEqual("DescendantID", "ID");
			superHierarchy.OnFieldEqual("AncestorID", ctx.ID);
			superHierarchy.OnFieldIsNull("AuditEnd");

			JoinClause baseAsset = updateStatement.UpdateTable.Join("BaseAsset_Now", ctx.Generate.Alias("B"));
			baseAsset.OnFieldsEqual("ID", "ID");

			JoinClause effectiveAcl = baseAsset.LeftJoin("EffectiveACL", ctx.Generate.Alias("ACL"));
			effectiveAcl.OnFieldEqual("MemberID", ctx.ChangedBy);
			effectiveAcl.OnFieldEqual("ScopeID", baseAsset["SecurityScopeID"]);

			// Every bit of EditDefects is required on defect rows, and every bit of EditStories on
			// the other primary workitems.
			Expression rightsMask = Expression.IfNull(effectiveAcl["RightsMask"], Expression.Zero());
			Expression defectType = Expression.Ansi("Defect");
			updateStatement.Where(Predicate.Or(
				Predicate.And(
					Predicate.Equal(updateStatement["AssetType"], defectType),
					Predicate.AllBitsSet(rightsMask, _editDefectRights)),
				Predicate.And(
					Predicate.NotEqual(updateStatement["AssetType"], defectType),
					Predicate.AllBitsSet(rightsMask, _editStoriesRights))));

			updateStatement.Where(Predicate.GreaterThan(superHierarchy["Distance"], Expression.Zero()));
			updateStatement.Where(Predicate.LessThan(baseAsset["AssetState"], _closed));
			updateStatement.Where(this.BuildReleaseUpdatePredicate(updateStatement, "ReleaseID", originalRelease));

			ctx.AddCascadingChange(updateStatement);
		}

		/// <summary>
		/// A descendant qualifies if its column is null or equals a non-null original release.
		/// Example: an epic moves from A to B, so children on A or on no release go to B, and a
		/// child on C stays. If the original was null, only empty children qualify.
		/// </summary>
		private Predicate BuildReleaseUpdatePredicate(UpdateStatement updateStatement, string columnName, Expression originalRelease)
		{
			return Predicate.Or(
				Predicate.IsNull(updateStatement[columnName]),
				Predicate.And(
					Predicate.IsNotNull(originalRelease),
					Predicate.Equal(updateStatement[columnName], originalRelease)
				));
		}
	}
}
