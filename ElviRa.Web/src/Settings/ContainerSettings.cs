/*
 * Wraps a container's single Contents setting, a ContainerContentSettingsSelfEnum, on top of the
 * stub settings. SettingInfos lists Contents ahead of the base entries, and FullLoad loads it
 * before the base class loads its own.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	/// <summary>
	/// This class is responsible for making sure Container is set correctly.
	/// </summary>
	public sealed class ContainerSettings : StubSettings, IContainerSettings {
		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
			new SettingInfo("Contents", typeof(ContainerContentSettingsSelfEnum)),
		};

		public ContainerSettings(IProfile profile) : base(profile) {}

		public ContainerSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public ContainerContentSettingsSelfEnum Contents {
			// The cast throws if the stored object is of another type.
			get { return (ContainerContentSettingsSelfEnum)Get(_settinginfos[0]); }
		}
	}
}
