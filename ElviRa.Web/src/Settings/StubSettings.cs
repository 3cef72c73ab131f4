/*
 * Fixed settings that declare the read-only VisibleIf and SyncChannel strings. The class is not
 * sealed: ExpanderSettings derives from it and places its own infos ahead of these through
 * SettingInfos.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings
{
    public class StubSettings : FixedSettingsBase, IStubSettings
    {
        /// <summary>
        /// Index 0 is VisibleIf and index 1 is SyncChannel, as read by the properties below.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new[] { 
            new SettingInfo("VisibleIf", typeof(string)),
            new SettingInfo("SyncChannel", typeof(string))
        };

        public StubSettings(IProfile profile) : base(profile)
        {
        }

        public StubSettings(IProfile profile, IDictionary items) : base(profile, items)
        {
        }

        protected override IEnumerable<SettingInfo> SettingInfos
        {
            get { return _settinginfos.Concat(base.SettingInfos); }
        }

        public override void FullLoad()
        {
            // Both entries are strings, so DoLoad only reads them. The FixedSettingsBase FullLoad
            // that follows does nothing.
            DoLoad(_settinginfos);
            base.FullLoad();
        }

        public string VisibleIf
        {
            get { return (string)Get(_settinginfos[0]); }
        }
		
		public string SyncChannel
        {
			get { return (string)Get(_settinginfos[1]); }
        }
    }
}
