/*
 * Adds nothing to the board settings. Its list is empty, so SettingInfos yields exactly the board
 * and gadget entries, and FullLoad passes an empty list to DoLoad before loading those.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	public sealed class RequestBoardSettings : BoardGadgetBaseSettings, IRequestBoardSettings {

		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
		};

		public RequestBoardSettings(IProfile profile) : base(profile) {}

		public RequestBoardSettings(IProfile profile, IDictionary items) : base(profile, items) {}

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
