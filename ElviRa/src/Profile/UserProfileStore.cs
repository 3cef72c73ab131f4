/*
 * In-memory profile store that keeps string values in a Hashtable keyed by ProfilePath. Setting
 * null removes the entry. Every set through the interface raises ValueChanged, and Load fills the
 * table straight from a loader.
 */
extern alias V1Contract;

using System.Collections;
using ElviRa.Utility.Extensions;

namespace ElviRa.Profile
{
    public class UserProfileStore : LoadableProfileStore, IProfileStore
    {
        private readonly Hashtable _data = new Hashtable();

        public IProfile RootProfile
        {
            get
            {
                return new ProfileNode(this, ProfilePath.RootPath);
            }
        }

        string IProfileStore.GetValue(ProfilePath path)
        {
            // A missing path returns null.
            return (string)_data[path];
        }

        void IProfileStore.SetValue(ProfilePath path, string value)
        {
            // Writes are serialised on the table, but reads take no lock.
            if (value != null)
            {
                lock (_data)
                {
                    LoadValue(path, value);
                }
            }
            else
            {
                lock (_data)
                {
                    ClearValue(path);
                }
            }

            // The event fires outside the lock, and it fires for removals and unchanged values
            // too.
            OnValueChanged(path, value);
        }

        private void LoadValue(ProfilePath path, string value)
        {
            // Interning lets repeated equal values share one string instance.
            _data[path] = string.Intern(value);
        }

        private void ClearValue(ProfilePath path)
        {
            _data.Remove(path);
        }

        public override void Load(ProfileLoader loader)
        {
            // Values loaded this way bypass the lock and raise no ValueChanged event.
            loader.Load(new ProfileLoader.LoadValueDelegate(LoadValue));
        }
    }
}
