/*
 * Extends the stub settings with one mutable IsExpanded string. Its own info array is placed ahead
 * of the inherited one in SettingInfos, so key lookup, loading and reset cover both levels.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings
{
    public sealed class ExpanderSettings : StubSettings, IExpanderSettings
    {
        private static readonly SettingInfo[] _settinginfos = new[] { 
            new MutableSettingInfo("IsExpanded", typeof(string))
        };

        public ExpanderSettings(IProfile profile) : base(profile) { }
        public ExpanderSettings(IProfile profile, IDictionary items) : base(profile, items) { }

        protected override IEnumerable<SettingInfo> SettingInfos
        {
            get { return _settinginfos.Concat(base.SettingInfos); }
        }

        public override void FullLoad()
        {
            // Reads this class's own entry first, then lets StubSettings load VisibleIf and
            // SyncChannel.
            DoLoad(_settinginfos);
            base.FullLoad();
        }

        public string IsExpanded
        {
            // Reads index 0 of _settinginfos, so it must stay in step with that array if entries
            // are added.
            get { return (string)Get(_settinginfos[0]); }
            set { Set(_settinginfos[0], value); }
        }
    }
}
