/*
 * Assignment rule that clears a team room's schedule when its final IsKanban is true, unless the
 * change sets the schedule itself.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class TeamRoomScheduleRemovedIfKanban : RuleBase, IAssignmentRule
    {
        private IAttributeDefinition _schedule;
        private IAttributeDefinition _isKanban;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _schedule = meta.GetAttributeDefinition("TeamRoom.Schedule");
            _isKanban = meta.GetAttributeDefinition("TeamRoom.IsKanban");
        }

        public void Process(IAssignmentRuleContext ctx)
        {
            // An explicit schedule assignment wins, even when the room becomes Kanban.
            if (ctx.HasNewValue(_schedule))
            {
                return;
            }

            var isKanban = ctx.Final(_isKanban).EqualTo(true);
            var oldSchedule = ctx.Original(_schedule);

            // The case defaults to the original schedule, so a non-Kanban room keeps its schedule
            // and a Kanban room gets null.
            var caseExpression = Expression.Case(oldSchedule);
            caseExpression.Add(isKanban, Expression.Null());
            ctx.SetNewValue(_schedule, caseExpression);
        }
    }
}
