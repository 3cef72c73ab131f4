/*
 * Holds the settings shared by gadget types: title bar visibility, an expander block, topic
 * subscriptions and a refresher flag. Derived gadget settings put their own lists ahead of this
 * one in SettingInfos. Their FullLoad loads their own entries before calling down here, so these
 * entries come after theirs and load after them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	public class BaseGadgetSettings : StubSettings, IBaseGadgetSettings {

		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
			new SettingInfo("TitleBarVisible", typeof(string)),
			new SettingInfo("Expander", typeof(ExpanderSettings)),
			new SettingInfo("OnTopics", typeof(OnTopicSettingsSelfEnum)),
			new SettingInfo("Refresher", typeof(string))
		};

		public BaseGadgetSettings(IProfile profile) : base(profile) {}

		public BaseGadgetSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public string TitleBarVisible {
			get { return (string)Get(_settinginfos[0]); }
		}

		public IExpanderSettings Expander { 
			get { return (IExpanderSettings)Get(_settinginfos[1]); }
		}

		public OnTopicSettingsSelfEnum OnTopics {
			get { return (OnTopicSettingsSelfEnum)Get(_settinginfos[2]); }
		}

		public bool Refresher {
			get {
				// The stored string goes to ConvertToBool with false as the second argument. A
				// stored value that is not a string makes the cast throw.
				return ConvertToBool((string)Get(_settinginfos[3]), false);
			}
		}
	}
}
