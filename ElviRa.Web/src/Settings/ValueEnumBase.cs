/*
 * Ordered, growable list of string values. Add stores each value under a fresh numeric child name
 * and writes the updated name list back. Every key, including the list key itself, is described as
 * a mutable string, replacing the lookup in SettingsEnumBase.
 */
using System;
using System.Collections;
using System.Globalization;
using ElviRa.Profile;

namespace ElviRa.Web.Settings
{
    public abstract class ValueEnumBase : SettingsEnumBase<string>
    {
        /// <summary>
        /// Next number to try for a child name. It only moves forward within an instance.
        /// </summary>
        private int _uniquenumber;

        protected ValueEnumBase(IProfile profile) : base(profile) { }
        protected ValueEnumBase(IProfile profile, IDictionary items) : base(profile, items) { }

        protected sealed override SettingInfo GetSettingInfo(string key)
        {
            return new MutableSettingInfo(key, typeof(string));
        }

        public int Add(string value)
        {
            string key = GetUniqueChildName();
            ChildNameList.Add(key);
            Set(key, value);
            // Stores the updated list after the name is added, so the stored string matches the
            // cached list.
            Set(ChildNameListKey, ChildNameList.ToString());
            // Returns the new count, not an index, so the first Add on an empty list returns 1.
            return ChildNameList.Count;
        }

        public void Clear()
        {
            Reset();
        }

        public void Clear(string key)
        {
            Reset(key);
            // Resets the value under the key, then clears the stored name list and its cache.
            ResetChildNameList();
        }

        private string GetUniqueChildName()
        {
            // Starts from the last issued number and skips names already taken. For example, with
            // children 0, 1 and 3 on a fresh instance, the counter tries 0 and 1 and returns 2.
            // After that Add, the next call starts at 3, skips it and returns 4.
            var counter = _uniquenumber;
            while(true)
            {
                // Invariant culture keeps the names as plain digits regardless of the current
                // culture.
                var childname = counter.ToString(CultureInfo.InvariantCulture);
                if(!ChildNameList.Contains(childname))
                {
                    _uniquenumber = counter + 1;
                    return childname;
                }
                counter ++;
            }
        }
    }
}
