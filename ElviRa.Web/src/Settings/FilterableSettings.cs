/*
 * Adds a single string, FilteredGadgetPath, to the gadget settings. SettingInfos puts it ahead of
 * the gadget entries, and FullLoad loads it before passing on to BaseGadgetSettings.FullLoad.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	public sealed class FilterableSettings : BaseGadgetSettings, IFilterableSettings {

		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
			new SettingInfo("FilteredGadgetPath", typeof(string)),
        };

		public FilterableSettings(IProfile profile) : base(profile) {}

		public FilterableSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public string FilteredGadgetPath {
			// The value is returned as stored; null passes through the cast.
			get { return (string)Get(_settinginfos[0]); }
		}
		
	}
}
