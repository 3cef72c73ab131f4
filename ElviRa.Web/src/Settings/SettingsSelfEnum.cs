/*
 * Complex enumeration that uses string.Empty as its child name list key. By contrast,
 * SettingsChildEnum derives its key from the profile name.
 */
using System.Collections;
using ElviRa.Profile;

namespace ElviRa.Web.Settings
{
    public abstract class SettingsSelfEnum<T> : ComplexSettingsEnumBase<T>
    {
        protected SettingsSelfEnum(IProfile profile) : base(profile) { }
        protected SettingsSelfEnum(IProfile profile, IDictionary items) : base(profile, items) { }

        protected override string ChildNameListKey
        {
            get { return string.Empty; }
        }
    }
}
