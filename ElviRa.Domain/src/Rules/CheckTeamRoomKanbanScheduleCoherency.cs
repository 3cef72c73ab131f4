/*
 * After a change is applied, this fails it when a TeamRoom ends up flagged as Kanban and also has
 * a schedule.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
  public class CheckTeamRoomKanbanScheduleCoherency : RuleBase, IBusinessRule
  {
    private IAttributeDefinition _schedule;
    private IAttributeDefinition _isKanban;

    protected override void InternalInitialize(IMetaModel meta, string initializer)
    {
      _schedule = meta.GetAttributeDefinition("TeamRoom.Schedule");
      _isKanban = meta.GetAttributeDefinition("TeamRoom.IsKanban");
    }

    public void Process(IBusinessRuleContext ctx)
    {
      var isKanban = Predicate.OfExpression(ctx.Final(_isKanban));
      // A room with a null schedule passes, whatever its Kanban flag.
      var isScheduleDefined = Predicate.IsNotNull(ctx.Final(_schedule));
      // we need an error
      ctx.AddPostvalidation(ConditionalThrow(Predicate.And(isKanban, isScheduleDefined)));
    }
  }
}
