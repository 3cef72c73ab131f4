/*
 * Inactivates or reactivates a budget by writing a BudgetState into its Budget.AssetState
 * attribute and saving. The two concrete operations differ only in the state they pass to the
 * shared SetState.
 */
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Operations {
	public abstract class BudgetOperation : BaseOperationExecutor {
		protected static object SetState(BudgetState state, Oid oid, IServices svc, IMetaModel meta, string changeComment) {
			IAttributeDefinition budgetState = meta.GetAttributeDefinition("Budget.AssetState");
			// The asset is built from the oid alone, and only the state attribute is set on it
			// before saving.
			Asset budget = new StandardAsset(oid);
			budget.SetCalculatedAttribute(budgetState, state);
			// Both directions save with SaveReason.DeleteAsset, including reactivation.
			return svc.Save(budget, SaveReason.DeleteAsset, changeComment);
		}
	}

	public class InactivateBudget : BudgetOperation {
		public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
			return SetState(BudgetState.Inactive, oid, svc, MetaModel, changeComment);
		}
	}

	public class ReactivateBudget : BudgetOperation {
		public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
			return SetState(BudgetState.Active, oid, svc, MetaModel, changeComment);
		}
	}
}
