/*
 * Acts as the non-sealed base for the simple and predicate title builders and declares no entries
 * of its own. Its SettingInfos therefore yields only the fixed base entries, and FullLoad hands
 * DoLoad an empty list before the base load.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	public class TitleBuilderSettings : FixedSettingsBase, ITitleBuilderSettings {
		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
		};

		public TitleBuilderSettings(IProfile profile) : base(profile) {}

		public TitleBuilderSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}
	}
}
