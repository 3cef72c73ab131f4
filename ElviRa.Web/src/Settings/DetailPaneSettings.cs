/*
 * Describes one pane of a detail view through three string settings: visibility and two column
 * lists. Visible and ColumnList return the stored strings as they are, while ViewOnlyColumnList
 * wraps its string in a StringList. The entries are listed before the fixed base settings and
 * loaded before them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;
using System.Collections.Specialized;

namespace ElviRa.Web.Settings {
	/// <summary>
	/// Represents a Dasboard Detail Pane Setting.
	/// </summary>
	public sealed class DetailPaneSettings : FixedSettingsBase, IDetailPaneSettings {

		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
			new SettingInfo("Visible", typeof(string)),
			new SettingInfo("ColumnList", typeof(string)),
			new SettingInfo("ViewOnlyColumnList", typeof(string)),
        };

		public DetailPaneSettings(IProfile profile) : base(profile) {}

		public DetailPaneSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public string Visible {
			get { return (string)Get(_settinginfos[0]); }
		}
		
		public string ColumnList {
			get { return (string)Get(_settinginfos[1]); }
		}
		
		public StringList ViewOnlyColumnList {
			// Each read constructs a fresh StringList from the stored string, so two reads yield
			// distinct objects.
			get { return new StringList((string)Get(_settinginfos[2])); }
		}
		
		
	}
}
