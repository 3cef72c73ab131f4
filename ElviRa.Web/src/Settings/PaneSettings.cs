/*
 * Read-only settings for a pane: a nested query plus two strings. Query is declared with the type
 * QuerySettings. When its value is a SettingsBase, FullLoad recurses into it, so loading a pane
 * also loads its query and that query's nested settings.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings
{
    public sealed class PaneSettings : FixedSettingsBase, IPaneSettings
    {
        /// <summary>
        /// The order matters: the properties below read by index, with 0 for Query, 1 for RowClass
        /// and 2 for DrawBottomBorder.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new[] { 
            new SettingInfo("Query", typeof(QuerySettings)),
            new SettingInfo("RowClass", typeof(string)),
            new SettingInfo("DrawBottomBorder", typeof(string))
        };

        public PaneSettings(IProfile profile) : base(profile) { }
        public PaneSettings(IProfile profile, IDictionary items) : base(profile, items) { }

        protected override IEnumerable<SettingInfo> SettingInfos
        {
            get { return _settinginfos.Concat(base.SettingInfos); }
        }

        public override void FullLoad()
        {
            DoLoad(_settinginfos);
            base.FullLoad();
        }

        public IQuerySettings Query
        {
            // The value is cast to the interface, which matches the QuerySettings type declared
            // for index 0.
            get { return (IQuerySettings)Get(_settinginfos[0]); }
        }

        public string RowClass
        {
            get { return (string)Get(_settinginfos[1]); }
        }

        public string DrawBottomBorder
        {
            get { return (string)Get(_settinginfos[2]); }
        }
    }
}
