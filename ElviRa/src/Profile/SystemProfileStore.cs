/*
 * In-memory profile store keyed by interned ProfilePath. Baseline loading adds values and throws
 * on duplicate paths, while regular loading overwrites without raising change events. Writes made
 * through profile nodes overwrite or clear a value under a lock and then raise a change event. The
 * first time a path is overwritten or cleared, its prior value is remembered. Clearing restores
 * that remembered value rather than removing the entry, so only values absent at that first change
 * disappear.
 */
namespace ElviRa.Profile
{
    public class SystemProfileStore : LoadableProfileStore, IProfileStore
    {
        public IProfile RootProfile {
            get { return new ProfileNode(this, ProfilePath.RootPath); }
        }

        string IProfileStore.GetValue(ProfilePath path) {
            // A path with no entry reads as null from the Hashtable indexer.
            return (string)_data[path];
        }

        void IProfileStore.SetValue(ProfilePath path, string value) {
            if (value != null)
                lock(_data) OverwriteValue(path, value);
            else 
                lock(_data) ClearValue(path);
            
            // The event is raised after the lock is released.
            OnValueChanged(path, value);
        }

        private void AddValue(ProfilePath path, string s) {
            _data.Add(path, s);
        }

        private void OverwriteValue(ProfilePath path, string value) {
            LatchOriginalValue(path);
            _data[path] = string.Intern(value);
        }

        private void ClearValue(ProfilePath path) {
            // For example, if a baseline value "1" is overwritten with "2", clearing brings back
            // "1". A path that had no baseline value is removed instead.
            LatchOriginalValue(path);
            object value = _originalValues[path];
            if(value != null) {
                _data[path] = value;
            }
            else {
                _data.Remove(path);
            }
        }

        private void LatchOriginalValue(ProfilePath path) {
            if(!_originalValues.ContainsKey(path)) {
                // A null prior value is recorded too, so the path counts as latched from then on
                // and a later clear removes it.
                _originalValues.Add(path, _data[path]);
            }
        }

        private readonly System.Collections.Hashtable _originalValues = new System.Collections.Hashtable();
        private readonly System.Collections.Hashtable _data = new System.Collections.Hashtable();

        public void LoadBaseline(ProfileLoader loader) {
            // Hashtable.Add throws if the loader reports the same path twice or the path already
            // exists.
            loader.Load(AddValue);
        }

        public override void Load(ProfileLoader loader) {
            loader.Load(OverwriteValue);
        }
    }
}
