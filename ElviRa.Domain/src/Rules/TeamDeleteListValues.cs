using System;
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
  public class TeamDeleteListValues : RuleBase, IBusinessRule
  {
    private const byte Deleted = (byte)AssetState.Deleted;
    private IAttributeDefinition State;

    protected override void InternalInitialize(IMetaModel meta, string initializer)
    {
      State = meta.GetAttributeDefinition("Team.AssetState");
    }

    /// <summary>
    /// Deletes all Lists/Team/(ListValue) asociated with the Team
    /// if the Team AssetState is set to deleted (255)
    /// </summary>
    public void Process(IBusinessRuleContext ctx)
    {
      //only delete if the team is being deleted
      var update = ctx.UpdateStatementWithHistoryTracking("List_Now");
      update.Update("AuditBegin", ctx.Audit);
      update.Update("AssetState", (byte)AssetState.Deleted);
      // Lists already at Deleted are skipped, so a repeated delete changes nothing.
      update.Where(Predicate.LessThan(update["AssetState"], (byte)AssetState.Deleted));
      update.Where(Predicate.Equal(update["TeamID"], ctx.ID));

      ctx.Batch.Comment("Deleted");
      // Runs only when the Team's final state is Deleted.
      ctx.AddCascadingChange(new IfStatement(Predicate.Equal(ctx.Final(State), Deleted), update));
    }
  }
}
