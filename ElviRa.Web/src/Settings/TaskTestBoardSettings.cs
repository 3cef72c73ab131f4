/*
 * Adds a Widths dictionary block and a PageSize string to the board settings. PageSize is returned
 * as the stored string, with no numeric parsing here. Both entries come ahead of the board and
 * gadget entries and load before them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	/// <summary>
	/// Represents the settings that determines how a gadget will appear,
	/// and what data it will show.
	/// </summary>
	public sealed class TaskTestBoardSettings : BoardGadgetBaseSettings, ITaskTestBoardSettings {

		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
			new SettingInfo("Widths", typeof(DictionarySettings)),
			new SettingInfo("PageSize", typeof(string)),
		};

		public TaskTestBoardSettings(IProfile profile) : base(profile) {}

		public TaskTestBoardSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public IDictionarySettings Widths {
			// The registered DictionarySettings type has to implement IDictionarySettings for this
			// cast to succeed.
			get { return (IDictionarySettings)Get(_settinginfos[0]); }
		}

		public string PageSize {
			get { return (string)Get(_settinginfos[1]); }
		}
	}
}
