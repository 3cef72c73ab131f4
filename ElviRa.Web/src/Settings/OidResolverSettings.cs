/*
 * Carries a single Key string on top of the fixed base settings. The entry is listed ahead of the
 * base entries, and FullLoad loads it before handing on to the base class.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	public sealed class OidResolverSettings : FixedSettingsBase, IOidResolverSettings {
		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
      new SettingInfo("Key", typeof(string)),
    };

		public OidResolverSettings(IProfile profile) : base(profile) {}

		public OidResolverSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public string Key {
			get { return (string)Get(_settinginfos[0]); }
		}
	}
}
