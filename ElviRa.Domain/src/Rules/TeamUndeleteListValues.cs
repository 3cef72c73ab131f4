/*
 * When a Team's state moves from Deleted to anything else, this restores each of the Team's
 * current lists to its state from before the Team was deleted. It does this as one history-tracked
 * cascading update.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
  public class TeamUndeleteListValues : RuleBase, IBusinessRule
  {
    private const byte Deleted = (byte)AssetState.Deleted;
    private IAttributeDefinition State;

    protected override void InternalInitialize(IMetaModel meta, string initializer)
    {
      State = meta.GetAttributeDefinition("Team.AssetState");
    }

    /// <summary>
    /// Undeletes all Lists/Team/(ListValue) asociated with the Team
    /// if the Team AssetState changes from deleted (255)
    /// </summary>
    public void Process(IBusinessRuleContext ctx)
    {
      //only undelete criteria for Team
      UpdateStatement update = ctx.UpdateStatementWithHistoryTracking("List_Now");
      JoinClause join = update.UpdateTable.Join("BaseAsset", ctx.Generate.Alias("Parent"));
      join.OnFieldEqual("ID", ctx.ID);
      // Parent is the Team's history row that the current audit closes. Matching it to the list's
      // TeamID keeps the update to this Team's lists.
      join.OnFieldEqual("ID", update["TeamID"]);
      join.OnFieldEqual("AuditEnd", ctx.Audit);
      JoinClause priorList = update.UpdateTable.Join("List", ctx.Generate.Alias("Prior"));
      priorList.OnFieldsEqual("ID", "ID");
      // Prior is the list version that ended when that Team version began, which holds the list's
      // state from before the deletion.
      priorList.OnFieldEqual("AuditEnd", join["AuditBegin"]);
      update.Update("AuditBegin", ctx.Audit);
      update.Update("AssetState", priorList["AssetState"]);
      // Lists that are already in their prior state are left alone.
      update.Where(update["AssetState"].NotEqualTo(priorList["AssetState"]));

      var wasDeleted = Predicate.Equal(ctx.Original(State), Deleted);
      var isNotDeleted = Predicate.NotEqual(ctx.Final(State), Deleted);
      ctx.AddCascadingChange(new IfStatement(wasDeleted.And(isNotDeleted), update));
    }
  }
}
