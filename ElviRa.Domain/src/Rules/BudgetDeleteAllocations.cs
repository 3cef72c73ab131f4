/*
 * These two rules keep a Budget's allocations in step with the Budget's deletion state.
 * BudgetDeleteAllocations marks the Budget's allocations deleted when the Budget's final state is
 * Deleted. BudgetUndeleteAllocations runs when the Budget leaves Deleted and restores each
 * allocation to its state from before the Budget's deletion.
 */
using System;
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
  public class BudgetDeleteAllocations : RuleBase, IBusinessRule
  {
    private IAttributeDefinition AssetStateDef;

    protected override void InternalInitialize(IMetaModel meta, string initializer)
    {
      AssetStateDef = meta.GetAttributeDefinition("BaseAsset.AssetState");
    }

    /// <summary>
    /// Deletes all Allocations asociated with the Budget
    /// if the Budget AssetState is set to deleted (255)
    /// </summary>
    public void Process(IBusinessRuleContext ctx)
    {
      var allocationTableUpdate = GetUpdateStatement("Allocation_Now", ctx);

      //check if the budgets asset state changes to 255
      var ifState = new IfStatement(ctx.Final(AssetStateDef).EqualTo((byte)AssetState.Deleted));
      ifState.Statements.Add(allocationTableUpdate);

      ctx.AddCascadingChange(ifState);
    }

    private UpdateStatement GetUpdateStatement(string table, IBusinessRuleContext ctx)
    {
      var update = ctx.UpdateStatementWithHistoryTracking(table);
      update.Update("AuditBegin", ctx.Audit);
      update.Update("AssetState", (byte)AssetState.Deleted);
      update.WhereFieldEqual("BudgetID", ctx.ID);
      // Only allocations of this Budget whose state is below Deleted are touched. Rows that are
      // already deleted get no new history entry.
      update.Where(update["AssetState"].IsLessThan((byte)AssetState.Deleted));
      return update;
    }
  }

  public class BudgetUndeleteAllocations : RuleBase, IBusinessRule
  {
    private const byte Deleted = (byte)AssetState.Deleted;
    private IAttributeDefinition State;

    protected override void InternalInitialize(IMetaModel meta, string initializer)
    {
      State = meta.GetAttributeDefinition("Budget.AssetState");
    }

    /// <summary>
    /// The Allocations must only be undeleted if the Budget is also undeleted.
    /// </summary>
    /// <param name="ctx"></param>
    public void Process(IBusinessRuleContext ctx)
    {
      // Only undelete criteria for Segment
      var u = ctx.UpdateStatementWithHistoryTracking("Allocation_Now");
      var pb = u.UpdateTable.Join("BaseAsset", ctx.Generate.Alias("PriorBudget"));
      pb.OnFieldEqual("ID", ctx.ID);
      // PriorBudget is the Budget's history row that the current audit closes. Its AuditBegin is
      // the audit that deleted the Budget.
      pb.OnFieldEqual("AuditEnd", ctx.Audit);
      var p = u.UpdateTable.Join("Allocation", ctx.Generate.Alias("Prior"));
      p.OnFieldsEqual("ID", "ID");
      // Prior is the allocation version that ended at that deletion audit. It holds the state to
      // restore.
      p.OnFieldEqual("AuditEnd", pb["AuditBegin"]);
      u.Update("AuditBegin", ctx.Audit);
      u.Update("AssetState", p["AssetState"]);
      var s = u.UpdateTable.LeftJoin("BaseAsset_Now", ctx.Generate.Alias("Segment"));
      s.OnFieldEqual("ID", u["AssetID"]);
      u.Where(u["AssetState"].NotEqualTo(p["AssetState"]));
      u.Where(u["BudgetID"].EqualTo(ctx.ID));
      // Only allocations last changed by the Budget's deletion audit are restored. Allocations
      // deleted earlier on their own stay deleted.
      u.Where(u["AuditBegin"].EqualTo(pb["AuditBegin"]));
      // With the left join, an allocation passes when the asset it points to is not deleted or
      // when no BaseAsset_Now row matches its AssetID.
      u.Where(Predicate.Or(s["AssetState"].NotEqualTo((byte)AssetState.Deleted), s["ID"].IsNull()));

      var wasDeleted = Predicate.Equal(ctx.Original(State), Deleted);
      var isNotDeleted = Predicate.NotEqual(ctx.Final(State), Deleted);
      ctx.AddCascadingChange(new IfStatement(wasDeleted.And(isNotDeleted), u));
    }
  }
}
