/*
 * Base for settings classes with a fixed, declared set of keys. Each subclass overrides
 * SettingInfos to concatenate its own static array ahead of base.SettingInfos, so every level of
 * the hierarchy contributes its entries. Key lookup, Reset and CanMutate all walk that combined
 * sequence, while subclasses call DoLoad with their own array from FullLoad.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings
{
    public abstract class FixedSettingsBase : SettingsBase
    {
        protected FixedSettingsBase(IProfile profile) : base(profile) { }
        protected FixedSettingsBase(IProfile profile, IDictionary items) : base(profile, items) { }

        /// <summary>
        /// Reads every given setting. Where the value is itself a SettingsBase, it loads that value
        /// in full, which recurses into nested settings; plain values are only read.
        /// </summary>
        protected void DoLoad(SettingInfo[] infos)
        {
            foreach(var info in infos)
            {
                var value = Get(info);
                if(value is SettingsBase)
                    ((SettingsBase)value).FullLoad();
            }
        }

        public override void FullLoad() { }

        protected sealed override SettingInfo GetSettingInfo(string key)
        {
            // Declared keys take priority and unknown keys fall through to SettingsBase. This
            // method is sealed, so subclasses extend the key set only through SettingInfos.
            return FindSettingInfo(key, SettingInfos)
                ?? base.GetSettingInfo(key);
        }

        protected static SettingInfo FindSettingInfo(string key, IEnumerable<SettingInfo> infos)
        {
            // Linear search using string equality. If a key appears twice, the first match wins,
            // which is the most derived class's entry because of the Concat order.
            return infos.FirstOrDefault(info => info.Key == key);
        }

        protected virtual IEnumerable<SettingInfo> SettingInfos
        {
            get
            {
                // Empty at this level, which ends the Concat chain built by subclasses.
                yield break;
            }
        }

        protected override void Reset()
        {
            foreach(var info in SettingInfos)
                Reset(info);

            base.Reset();
        }

        protected override bool CanMutate
        {
            // True when at least one declared setting is mutable. An empty sequence gives false.
            get { return SettingInfos.Any(IsMutable); }
        }
    }
}
