/*
 * Holds one string, Call, on top of the fixed base settings. Call is listed first in SettingInfos
 * and is loaded before the base class loads its own entries.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	public sealed class OnTopicSettings : FixedSettingsBase, IOnTopicSettings {

		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
			new SettingInfo("Call", typeof(string)),
		};

		public OnTopicSettings(IProfile profile) : base(profile) {}

		public OnTopicSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public string Call {
			get { return (string)Get(_settinginfos[0]); }
		}
	}
}
