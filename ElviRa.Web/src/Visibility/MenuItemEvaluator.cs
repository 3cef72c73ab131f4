/*
 * Licenses menu items by ID in the MenuItem dimension through the generic entity evaluator.
 */
using ElviRa.Profile;
using ElviRa.Licensing.Managers;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Visibility {
	internal class MenuItemEvaluator : EntityTypeEvaluator<MenuItem> {
		public static string Key = "MenuItem";
		protected override LicenseDimension Dimension { get { return LicenseDimension.MenuItem; } }
	}
}
