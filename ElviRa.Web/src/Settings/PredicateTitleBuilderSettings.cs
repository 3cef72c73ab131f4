/*
 * Extends the title builder settings with a Predicates entry, a PredicateTitleSettingsSelfEnum.
 * TitleBuilderSettings declares no entries, so SettingInfos here is Predicates followed directly
 * by the fixed base entries. FullLoad loads Predicates, then the empty title-builder list, then
 * the fixed base.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	public sealed class PredicateTitleBuilderSettings : TitleBuilderSettings, IPredicateTitleBuilderSettings {
		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
			new SettingInfo("Predicates", typeof(PredicateTitleSettingsSelfEnum)),
		};

		public PredicateTitleBuilderSettings(IProfile profile) : base(profile) {}

		public PredicateTitleBuilderSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public PredicateTitleSettingsSelfEnum Predicates {
			get { return (PredicateTitleSettingsSelfEnum)Get(_settinginfos[0]); }
		}
	}
}
