/*
 * Exposes two string settings, Predicate and Message, on top of the fixed base settings. The
 * static list goes ahead of the base list in SettingInfos, and FullLoad loads these entries before
 * handing on to the base class.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	public sealed class AttributePredicateSettings : FixedSettingsBase, IAttributePredicateSettings {
		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
			new SettingInfo("Predicate", typeof(string)),
			new SettingInfo("Message", typeof(string)),
		};

		public AttributePredicateSettings(IProfile profile) : base(profile) {}

		public AttributePredicateSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public string Predicate {
			// Each getter reads the array by position, so reordering the entries changes what each
			// property returns.
			get { return (string)Get(_settinginfos[0]); }
		}

		public string Message {
			get { return (string)Get(_settinginfos[1]); }
		}
	}
}
