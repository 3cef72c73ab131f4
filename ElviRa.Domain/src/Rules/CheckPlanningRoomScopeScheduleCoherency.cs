using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	/// <summary>
	/// Ensures a planning room schedule, when set, is used within its open scope hierarchy.
	/// </summary>
	public class CheckPlanningRoomScopeScheduleCoherency : RuleBase, IBusinessRule<IBusinessRuleContext>
	{
		private IAttributeDefinition _schedule;
		private IAttributeDefinition _validSchedules;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_schedule = meta.GetAttributeDefinition("PlanningRoom.Schedule");
			_validSchedules = meta.GetAttributeDefinition("PlanningRoom.Scope.ChildrenMeAndDown[Schedule;AssetState!='Closed'].Schedule");
		}

		/// <summary>
		/// A null schedule is allowed here, unlike team rooms; only a set schedule outside the open
		/// hierarchy fails.
		/// </summary>
		public void Process(IBusinessRuleContext ctx)
		{
		    // Only a set schedule is checked.
		    Predicate hasSchedule = ctx.Final(_schedule).IsNotNull();
            Predicate invalidSchedule = Predicate.NotIn(ctx.Final(_schedule), (SubqueryExpression) ctx.Final(_validSchedules));
			ctx.AddPostvalidation(ConditionalThrow(hasSchedule & invalidSchedule));
		}
	}
}
