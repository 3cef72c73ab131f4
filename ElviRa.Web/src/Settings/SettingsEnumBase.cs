/*
 * Base for settings that act as an ordered list of named children. The child names are stored as
 * one string under ChildNameListKey, parsed lazily into a StringList and cached; each name is then
 * a key whose value Get resolves. Enumeration, FullLoad, Reset and IndexOf all use that cached
 * list. ResetChildNameList clears both the stored list and the cache, so the next access reads the
 * list again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;
using System.Collections.Specialized;

namespace ElviRa.Web.Settings
{
    public abstract class SettingsEnumBase<T> : SettingsBase, IEnumerable<T>
    {
        /// <summary>
        /// Null means the list has not been read yet, or was invalidated by ResetChildNameList.
        /// </summary>
        private StringList _childNameList;

        protected SettingsEnumBase(IProfile profile) : base(profile) { }
        protected SettingsEnumBase(IProfile profile, IDictionary items) : base(profile, items) { }

        protected override SettingInfo GetSettingInfo(string key)
        {
            // At this level the list key is described as a plain string setting, and every other
            // key goes to the base lookup.
            return key == ChildNameListKey ? 
                new SettingInfo(ChildNameListKey, typeof(string)) : 
                base.GetSettingInfo(key);
        }

        protected StringList ChildNameList
        {
            get
            {
                if(_childNameList == null)
                {
                    string s = (string)Get(ChildNameListKey);
                    _childNameList = new StringList(s);
                }
                return _childNameList;
            }
        }

        public override void FullLoad()
        {
            foreach(string name in ChildNameList)
            {
                object o = Get(name);
                if(o is SettingsBase)
                    ((SettingsBase)o).FullLoad();
            }
        }

        protected abstract string ChildNameListKey { get; }

        protected override void Reset()
        {
            // Children are reset while the cached list still holds their names. Only after that
            // are the stored list and the cache cleared.
            foreach(string s in ChildNameList)
                Reset(s);

            ResetChildNameList();
            base.Reset();
        }

        protected void ResetChildNameList()
        {
            Reset(ChildNameListKey);
            _childNameList = null;
        }

        protected override bool CanMutate
        {
            get { return false; }
        }

        protected int IndexOf(string name)
        {
            return ChildNameList.IndexOf(name);
        }

        public bool Contains(string name)
        {
            // Relies on IndexOf returning -1 for a name that is not in the list.
            return IndexOf(name) > -1;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Each name is resolved with Get and null values are skipped, so fewer items can come
            // out than there are names in the list.
            return ChildNameList
                .Cast<string>()
                .Select(Get)
                .Where(value => value != null)
                .GetEnumerator();
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            // Same as the non-generic enumerator but casts each value to T. A non-null value of
            // another type throws InvalidCastException during enumeration.
            return ChildNameList.Cast<string>()
                .Select(Get)
                .Where(value => value != null)
                .Cast<T>()
                .GetEnumerator();
        }
    }
}
