/*
 * A fixed settings class that declares no settings of its own, so every lookup falls through to
 * SettingsBase, FullLoad reads nothing, and CanMutate is false.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings
{
    public sealed class NullSettings : FixedSettingsBase, INullSettings
    {
        /// <summary>
        /// Empty array, kept so the class follows the same Concat and DoLoad pattern as its
        /// siblings.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new SettingInfo[0];

        public NullSettings(IProfile profile) : base(profile) { }
        public NullSettings(IProfile profile, IDictionary items) : base(profile, items) { }

        protected override IEnumerable<SettingInfo> SettingInfos
        {
            get { return _settinginfos.Concat(base.SettingInfos); }
        }

        public override void FullLoad()
        {
            DoLoad(_settinginfos);
            base.FullLoad();
        }
    }
}
