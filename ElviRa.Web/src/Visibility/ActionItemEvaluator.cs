/*
 * Decides action item visibility by licensing: the generic entity evaluator checks each item's ID
 * against the ActionItem license dimension.
 */
using ElviRa.Licensing.Managers;
using ElviRa.Web.UIMeta;


namespace ElviRa.Web.Visibility {
	
	internal class ActionItemEvaluator : EntityTypeEvaluator<ActionItem> {
		public static string Key = "ActionItem";
		protected override LicenseDimension Dimension { get { return LicenseDimension.ActionItem; } }
	}
}
