using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {

	public class PopulateToDoHours : RuleBase, IAssignmentRule {
		private IAttributeDefinition DetailEstimate;
		private IAttributeDefinition ToDoHrs;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			DetailEstimate = meta.GetAttributeDefinition("Workitem.DetailEstimate");
			ToDoHrs = meta.GetAttributeDefinition("Workitem.ToDo");
		}

		public void Process(IAssignmentRuleContext ctx) {
			if(!ctx.HasNewValue(ToDoHrs)) {
				ctx.SetNewValue(ToDoHrs, Expression.IfNull(ctx.Original(ToDoHrs), ctx.Final(DetailEstimate)));
			}
		}
	}
}
