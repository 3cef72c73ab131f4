/*
 * List of string values whose child name list is stored under the profile name followed by
 * "Children". Otherwise it behaves like ValueEnumBase, with Add, Clear and mutable string
 * children. A null profile throws a NullReferenceException when the key is built.
 */
using System.Collections;
using ElviRa.Profile;

namespace ElviRa.Web.Settings
{
    public class ValueChildEnum : ValueEnumBase
    {
        private readonly string _childnamelistkey;

        public ValueChildEnum(IProfile profile) : base(profile)
        {
            _childnamelistkey = profile.Name + "Children";
        }

        public ValueChildEnum(IProfile profile, IDictionary items) : base(profile, items)
        {
            _childnamelistkey = profile.Name + "Children";
        }

        protected override string ChildNameListKey
        {
            get { return _childnamelistkey; }
        }
    }
}
