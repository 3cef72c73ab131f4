/*
 * Gives a title builder a single Title string. The parent TitleBuilderSettings declares no
 * entries, so SettingInfos is Title followed by the fixed base entries, and FullLoad loads Title
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	public sealed class SimpleTitleBuilderSettings : TitleBuilderSettings, ISimpleTitleBuilderSettings {
		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
			new SettingInfo("Title", typeof(string)),
		};

		public SimpleTitleBuilderSettings(IProfile profile) : base(profile) {}

		public SimpleTitleBuilderSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public string Title {
			get { return (string)Get(_settinginfos[0]); }
		}
	}
}
