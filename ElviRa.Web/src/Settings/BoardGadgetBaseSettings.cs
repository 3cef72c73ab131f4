/*
 * Adds board-level settings on top of the gadget ones: two filter blocks, a query block, a title,
 * group-by values and a filter coupling flag. The story, request, epic and task-test boards derive
 * from it. For any of them the full list is its own entries, then these six, then the four gadget
 * entries.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	public class BoardGadgetBaseSettings : BaseGadgetSettings, IBoardGadgetBaseSettings {
		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
			new SettingInfo("Filter", typeof(FilterSettings)),
			new SettingInfo("Title", typeof(string)),
			new SettingInfo("NewFilter", typeof(FilterSettings)),
			new SettingInfo("Query", typeof(QuerySettings)),
			new SettingInfo("GroupByFilter", typeof(ValueSelfEnum)),
			new SettingInfo("FilterCoupledWithBoard", typeof(string)),
		};

		public BoardGadgetBaseSettings(IProfile profile) : base(profile) {}

		public BoardGadgetBaseSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public IFilterSettings Filter {
			get {
				return (IFilterSettings)Get(_settinginfos[0]);
			}
		}

		public string Title {
			get {

				return (string)Get(_settinginfos[1]);
			}
		}

		public IFilterSettings NewFilter {
			get { return (IFilterSettings)Get(_settinginfos[2]); }
		}

		public IQuerySettings Query {
			get { return (IQuerySettings)Get(_settinginfos[3]); }
		}

		public IEnumerable<string> GroupByFilter {
			// The ValueSelfEnum registered for this entry has to yield strings, or the cast to
			// IEnumerable<string> throws.
			get { return (IEnumerable<string>)Get(_settinginfos[4]); }
		}

		public bool FilterCoupledWithBoard {
			get {
				// Unlike Refresher, this flag passes true as ConvertToBool's second argument.
				return ConvertToBool((string)Get(_settinginfos[5]), true);
			}
		}
	}
}
