/*
 * Fails a team room change, as a postvalidation, when the room is not kanban and its final
 * schedule is either missing or absent from the schedules reached through the room's scope
 * hierarchy path.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	/// <summary>
	/// Ensures a non-kanban team room has a schedule used within its open scope hierarchy.
	/// </summary>
	public class CheckTeamRoomScopeScheduleCoherency : RuleBase, IBusinessRule<IBusinessRuleContext>
	{
		private IAttributeDefinition _schedule;
		private IAttributeDefinition _validSchedules;
		private IAttributeDefinition _isKanban;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_schedule = meta.GetAttributeDefinition("TeamRoom.Schedule");
			_validSchedules = meta.GetAttributeDefinition("TeamRoom.Scope.ChildrenMeAndDown[Schedule;AssetState!='Closed'].Schedule");
			_isKanban = meta.GetAttributeDefinition("TeamRoom.IsKanban");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			// Non-kanban rooms are the only ones checked.
			Predicate notKanbanTeamRoom = Predicate.Equal(ctx.Final(_isKanban), false);
			// The cast relies on the multi-valued path resolving to a subquery; any other
			// expression type would throw InvalidCastException.
			Predicate invalidSchedule = Predicate.NotIn(ctx.Final(_schedule), (SubqueryExpression) ctx.Final(_validSchedules));
			// A null schedule on a non-kanban room fails on its own, without consulting the valid
			// list.
			Predicate missingScheduleWithCurrentOrClosedScope = Predicate.IsNull(ctx.Final(_schedule));
			ctx.AddPostvalidation(
					ConditionalThrow(
						Predicate.And(
							notKanbanTeamRoom, 
							Predicate.Or(
								missingScheduleWithCurrentOrClosedScope, 
								invalidSchedule))));
		}
	}
}
