/*
 * Complex enumeration whose child name list is stored under the profile name followed by
 * "Children". For example, a profile named Columns uses ColumnsChildren. The key is fixed at
 * construction, and a null profile throws a NullReferenceException when the key is built.
 */
using System.Collections;
using ElviRa.Profile;

namespace ElviRa.Web.Settings
{
    public abstract class SettingsChildEnum<T> : ComplexSettingsEnumBase<T>
    {
        private readonly string _childNameListKey;

        protected SettingsChildEnum(IProfile profile) : base(profile)
        {
            _childNameListKey = profile.Name + "Children";
        }

        protected SettingsChildEnum(IProfile profile, IDictionary items) : base(profile, items)
        {
            _childNameListKey = profile.Name + "Children";
        }

        protected override string ChildNameListKey
        {
            get { return _childNameListKey; }
        }
    }
}
