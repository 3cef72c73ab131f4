/*
 * Shows an attribute column term only when it is licensed, it has at least one visible asset type
 * or none at all, and its first selected attribute is visible.
 */
namespace ElviRa.Web.Visibility {
	internal class AttributeColumnTermVisiblity : ColumnTermVisibilityBase {
		public AttributeColumnTermVisiblity(AttributeColumnTerm columnTerm)
			: base(columnTerm) {}

		public override bool IsVisible(Ambit ambit) {
			if(ColumnTermIsUnlicensed()) {
				return false;
			}
			if(AllAssetTypesAreInvisible(ambit)) {
				return false;
			}
			return IsMainAttributeVisible(ambit);
		}
	}
}
