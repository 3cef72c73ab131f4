/*
 * Exposes a profile's settings as free-form string key/value pairs. Any key is accepted and is
 * described on first use as a mutable string setting, and that description is kept per instance.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Profile;

namespace ElviRa.Web.Settings
{
    public class DictionarySettings : SettingsBase, IDictionarySettings
    {
        /// <summary>
        /// Per-instance cache filled by GetSettingInfo, so each key gets exactly one SettingInfo
        /// object, created on first lookup.
        /// </summary>
        private readonly IDictionary<string, SettingInfo> _infos = new Dictionary<string, SettingInfo>();

        public DictionarySettings(IProfile profile) : base(profile) { }

        public DictionarySettings(IProfile profile, IDictionary items) : base(profile, items) { }

        public string this[string key]
        {
            get { return (string)Get(key); }
            set { Set(key, value); }
        }

        /// <summary>
        /// Nothing needs eager loading, because every key is described as a string, so there are no
        /// nested settings objects to recurse into.
        /// </summary>
        public override void FullLoad() { }

        protected override SettingInfo GetSettingInfo(string key)
        {
            SettingInfo found;
            if(!_infos.TryGetValue(key, out found))
            {
                found = new MutableSettingInfo(key, typeof(string));
                _infos.Add(key, found);
            }
            return found;
        }

        /// <summary>
        /// Always true, consistent with GetSettingInfo creating only MutableSettingInfo entries.
        /// </summary>
        protected override bool CanMutate
        {
            get { return true; }
        }
    }
}
