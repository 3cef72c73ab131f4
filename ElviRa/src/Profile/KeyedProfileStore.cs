/*
 * Wraps another profile store so that every path is read and written under a top-level key
 * segment. Values for different keys therefore stay apart in the same backing store.
 */
extern alias V1Contract;

using System.Collections.Generic;

namespace ElviRa.Profile
{
    public class KeyedProfileStore : IProfileStore
    {
        private readonly string _key;
        private readonly IProfileStore _backingStore;

        public KeyedProfileStore(string key, IProfileStore backingStore)
        {
            _key = key;
            _backingStore = backingStore;
        }

        public string GetValue(ProfilePath path)
        {
            return _backingStore.GetValue(Translate(path));
        }

        public void SetValue(ProfilePath path, string value)
        {
            _backingStore.SetValue(Translate(path), value);
        }

        /// <summary>
        /// The loop walks from the leaf up to the root, pushing each name, and the key is pushed
        /// last. Stack.ToArray lists items in pop order, so /a/b with key k becomes [k, a, b],
        /// which is /k/a/b.
        /// </summary>
        private ProfilePath Translate(ProfilePath path)
        {
            Stack<string> names = new Stack<string>();

            while (!path.IsRoot)
            {
                names.Push(path.Name);
                path = path.Parent;
            }

            names.Push(_key);

            return ProfilePath.GetAbsolute(names.ToArray());
        }
    }
}
