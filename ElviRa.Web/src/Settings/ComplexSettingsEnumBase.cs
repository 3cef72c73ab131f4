/*
 * Base for enumerations whose children are themselves settings objects of the subclass's
 * ChildType. Children are reached by name through an indexer or by enumeration.
 */
using System;
using System.Collections;
using ElviRa.Profile;

namespace ElviRa.Web.Settings
{
    public abstract class ComplexSettingsEnumBase<T> : SettingsEnumBase<T>
    {
        protected ComplexSettingsEnumBase(IProfile profile) : base(profile) { }
        protected ComplexSettingsEnumBase(IProfile profile, IDictionary items) : base(profile, items) { }
        
        protected sealed override SettingInfo GetSettingInfo(string key)
        {
            // Any key that the base lookup returns null for is described as a child of ChildType.
            // This method is sealed, so subclasses choose the child type only through ChildType.
            return base.GetSettingInfo(key) ?? new SettingInfo(key, ChildType);
        }

        public T this[string name]
        {
            get
            {
                // IndexOf gives the name's position in the cached child list, and the entry stored
                // at that position is what gets passed to Get.
                var s = ChildNameList[IndexOf(name)];
                return (T)Get(s);
            }
        }

        protected abstract Type ChildType { get; }
    }
}
