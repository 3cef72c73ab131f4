/*
 * Shows a plain column term only when it is licensed, not all of its asset types are hidden, and
 * every selected attribute is visible. An empty selection passes.
 */
using System.Security;

namespace ElviRa.Web.Visibility {
	internal class ColumnTermVisibility : ColumnTermVisibilityBase {
		public ColumnTermVisibility(ColumnTerm columnTerm)
			: base(columnTerm) {}

		public override bool IsVisible(Ambit ambit) {
			if(ColumnTermIsUnlicensed()) {
				return false;
			}
			if(AllAssetTypesAreInvisible(ambit)) {
				return false;
			}
			if(AnyAttributeIsInvisible(ambit)) {
				return false;
			}
			return true;
		}
	}
}
