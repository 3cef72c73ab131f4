/*
 * Holds a filter block, a query block and an auto-apply flag on top of the stub settings. The
 * NewFilter and Query entries share their names and types with those of the board settings but
 * live in this class's own list. That list is placed before the stub entries and loaded before
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	public sealed class StandaloneFilterSettings : StubSettings, IStandaloneFilterSettings {

		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
			new SettingInfo("NewFilter", typeof(FilterSettings)),
			new SettingInfo("Query", typeof(QuerySettings)),
			new SettingInfo("AutoApply",typeof(string)),
		};

		public StandaloneFilterSettings(IProfile profile) : base(profile) {}

		public StandaloneFilterSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}
		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public IFilterSettings NewFilter
		{
			get { return (IFilterSettings)Get(_settinginfos[0]); }
		}

		public IQuerySettings Query {
			get { return (IQuerySettings)Get(_settinginfos[1]); }
		}

		public bool AutoApply {
			get {
				// Passes true as ConvertToBool's second argument, as FilterCoupledWithBoard does.
				return ConvertToBool((string)Get(_settinginfos[2]), true);
			}
		}
	}
}
