/*
 * Holds a Builder setting whose registered type is TitleBuilderSettings, so a title builder block
 * nests inside this one. Builder comes first in SettingInfos and is loaded before the fixed base
 * settings. The getter casts to ITitleBuilderSettings, which TitleBuilderSettings implements.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	public sealed class PredicateTitleSettings : FixedSettingsBase, IPredicateTitleSettings {
		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
			new SettingInfo("Builder", typeof(TitleBuilderSettings)),
		};

		public PredicateTitleSettings(IProfile profile) : base(profile) {}

		public PredicateTitleSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public ITitleBuilderSettings Builder {
			get { return (ITitleBuilderSettings)Get(_settinginfos[0]); }
		}
	}
}
