/*
 * String value list whose child name list is stored under string.Empty. QuerySettings uses it for
 * FilterApplicators and CompanyFilterApplicators.
 */
using System.Collections;
using ElviRa.Profile;

namespace ElviRa.Web.Settings
{
    public class ValueSelfEnum : ValueEnumBase
    {
        public ValueSelfEnum(IProfile profile) : base(profile) { }
        public ValueSelfEnum(IProfile profile, IDictionary items) : base(profile, items) { }

        protected override string ChildNameListKey
        {
            get { return string.Empty; }
        }
    }
}
