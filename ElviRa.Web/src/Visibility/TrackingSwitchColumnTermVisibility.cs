/*
 * Shows a tracking switch column when it is licensed and neither its asset types nor its selected
 * attributes are all hidden. An empty list never hides it.
 */
namespace ElviRa.Web.Visibility {
	internal class TrackingSwitchColumnTermVisibility : ColumnTermVisibilityBase {
		public TrackingSwitchColumnTermVisibility(TrackingSwitchColumn columnTerm)
			: base(columnTerm) {}

		public override bool IsVisible(Ambit ambit) {
			if(ColumnTermIsUnlicensed()) {
				return false;
			}
			if(AllAssetTypesAreInvisible(ambit)) {
				return false;
			}
			if(AllAttributesAreInvisible(ambit)) {
				return false;
			}
			return true;
		}
	}
}
