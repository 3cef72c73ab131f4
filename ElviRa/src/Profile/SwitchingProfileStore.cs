/*
 * Profile store that forwards every read and write to one chosen store. When the key provider
 * reports significance, it uses a store that prefers key-scoped paths, and otherwise it uses the
 * backing store directly.
 */
extern alias V1Contract;


namespace ElviRa.Profile
{
    public class SwitchingProfileStore : IProfileStore
    {
        private readonly IProfileKeyProvider _keyProvider;
        private readonly IProfileStore _backingStore;

        private IProfileStore _implementation;

        public SwitchingProfileStore(IProfileKeyProvider keyProvider, IProfileStore backingStore)
        {
            _keyProvider = keyProvider;
            _backingStore = backingStore;
        }

        public string GetValue(ProfilePath path)
        {
            return Implementation.GetValue(path);
        }

        public void SetValue(ProfilePath path, string value)
        {
            Implementation.SetValue(path, value);
        }

        private IProfileStore Implementation
        {
            get
            {
                // The choice is made on first access and cached, so later changes to
                // HasSignificance or ProfileKey are not seen.
                return _implementation ?? (_implementation = (_keyProvider.HasSignificance ? KeyedStore : _backingStore));
            }
        }

        private IProfileStore KeyedStore
        {
            // Reads try the key-prefixed path first and then the unprefixed one. Writes go only to
            // the key-prefixed path.
            get { return new LayeredProfileStore(new KeyedProfileStore(_keyProvider.ProfileKey, _backingStore), _backingStore); }
        }
    }
}
