/*
 * Shows a grouped column term when it is licensed and at least one grouped column is visible. With
 * no columns it is hidden, and asset types are not checked.
 */
using System.Linq;

namespace ElviRa.Web.Visibility {
	internal class GroupedColumnTermVisibility : ColumnTermVisibilityBase {
		private readonly GroupedColumnTerm _columnTerm;

		public GroupedColumnTermVisibility(GroupedColumnTerm columnTerm) : base(columnTerm) { _columnTerm = columnTerm; }

		public override bool IsVisible(Ambit ambit) {
			if(ColumnTermIsUnlicensed()) {
				return false;
			}
			return _columnTerm.ColumnSelection.Any(c => c.IsVisible(ambit));
		}
	}
}
