/*
 * Shows an effort quick-add column when it is licensed and effort tracking is on. The setting is
 * read once at construction, so this instance never sees later changes, and the ambit is ignored.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Visibility {
	public class EffortQuickAddColumnVisibility : Visibility {
		private readonly EffortQuickAddColumnBase _column;
		private readonly bool _effortTrackingSetting;

		public EffortQuickAddColumnVisibility(EffortQuickAddColumnBase column, IEffortTrackingSettingManager effortTracking) {
			this._column = column;
			this._effortTrackingSetting = effortTracking.EffortTrackingSetting;
		}

		public bool IsVisible(Ambit ambit) {
			if(!_column.IsLicensed()) {
				return false;
			}

			return _effortTrackingSetting;
		}

		public object CacheKey { get { return _column.Name; } }
	}
}
