/*
 * Configures a filter block: which saved filter is selected, which find, saved-view and
 * more-filter controls appear, collapse behaviour, an expander block, a class name and a JSON
 * refresh flag. Most entries are read-only strings, and several of them are turned into booleans
 * through ConvertToBool with a default set per property. Only the first entry is a
 * MutableSettingInfo, and it is the only one with a setter. The entries go ahead of those of
 * BaseFilterSettings in SettingInfos and load before them in FullLoad.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	/// <summary>
	/// This is the filter settings block
	/// </summary>
	public sealed class FilterSettings : BaseFilterSettings, IFilterSettings {

		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
			new MutableSettingInfo("SelectedMyFilterResolverKey", typeof(string)),
			new SettingInfo("ShowFind", typeof(string)),
			new SettingInfo("ShowMyFilter",typeof(string)),
			new SettingInfo("ShowSavedViews",typeof(string)),
			new SettingInfo("CanShareSavedView",typeof(string)),
			new SettingInfo("AutoCollapse",typeof(string)),
			new SettingInfo("ShowMoreFilter",typeof(string)),
			new SettingInfo("PromotedMoreFilters",typeof(string)),
			new SettingInfo("Expander", typeof(ExpanderSettings)),
			new SettingInfo("AlwaysExpanded",typeof(string)),
			new SettingInfo("ClassName",typeof(string)),
			new SettingInfo("UseJSONRefresh",typeof(string)),
		};

		public FilterSettings(IProfile profile) : base(profile) {}

		public FilterSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public string SelectedMyFilterResolverKey { 
			get { return (string)Get(_settinginfos[0]); } 
			// The setter writes through the same array entry the getter reads, index 0.
			set { Set(_settinginfos[0], value);} 
		}
		
		public string ShowFind {
			get {
				return (string)Get(_settinginfos[1]);
			}
		}
		
		public string ShowMyFilter {
			get {
				return (string)Get(_settinginfos[2]);
			}
		}

		public bool ShowSavedViews {
			get {
				// ShowSavedViews and CanShareSavedView pass true to ConvertToBool, while
				// AutoCollapse, ShowMoreFilter, AlwaysExpanded and UseJSONRefresh pass false.
				return ConvertToBool((string)Get(_settinginfos[3]), true);
			}
		}

		public bool CanShareSavedView {
			get {
				return ConvertToBool((string)Get(_settinginfos[4]), true);
			}
		}

		public bool AutoCollapse {
			get {
				return ConvertToBool((string)Get(_settinginfos[5]), false);
			}
		}

		public bool ShowMoreFilter {
			get {
				return ConvertToBool((string)Get(_settinginfos[6]), false);
			}
		}

		public string PromotedMoreFilters {
			get {
				return (string)Get(_settinginfos[7]);
			}
		}

		public IExpanderSettings Expander {
			get { return (IExpanderSettings)Get(_settinginfos[8]); }
		}

		public bool AlwaysExpanded {
			get {
				return ConvertToBool((string)Get(_settinginfos[9]), false);
			}
		}

		public string ClassName{
			get {
				return (string)Get(_settinginfos[10]);
			}
		}

		public bool UseJSONRefresh {
			get {
				return ConvertToBool((string)Get(_settinginfos[11]), false);
			}
		}
	}
}
