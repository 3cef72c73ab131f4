/*
 * Reads from the primary profile store and falls back to the alternate one only when the primary
 * returns null. Writes go only to the primary, so the alternate is effectively read-only through
 * this class.
 */
extern alias V1Contract;


namespace ElviRa.Profile
{
    public class LayeredProfileStore : IProfileStore
    {
        private readonly IProfileStore _primaryStore;
        private readonly IProfileStore _alternateStore;

        public LayeredProfileStore(IProfileStore primaryStore, IProfileStore alternateStore)
        {
            _primaryStore = primaryStore;
            _alternateStore = alternateStore;
        }

        string IProfileStore.GetValue(ProfilePath path)
        {
            // An empty string from the primary counts as a value. Only null falls through to the
            // alternate store.
            return _primaryStore.GetValue(path) ?? _alternateStore.GetValue(path);
        }

        void IProfileStore.SetValue(ProfilePath path, string value)
        {
            _primaryStore.SetValue(path, value);
        }

        public IProfile RootProfile
        {
            get { return new ProfileNode(this, ProfilePath.RootPath); }
        }
    }
}
