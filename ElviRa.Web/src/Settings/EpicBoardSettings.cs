/*
 * Adds one string setting, ColumnQueryCategoryApplicator, to the board settings. SettingInfos
 * yields that entry, then the six board entries, then the four gadget entries. FullLoad loads in
 * the same order, starting with the most derived class.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	public sealed class EpicBoardSettings : BoardGadgetBaseSettings, IEpicBoardSettings {

		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
			new SettingInfo("ColumnQueryCategoryApplicator", typeof(string)),
		};

		public EpicBoardSettings(IProfile profile) : base(profile) {}

		public EpicBoardSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public string ColumnQueryCategoryApplicator {
			get { return (string)Get(_settinginfos[0]); }
		}
	}
}
