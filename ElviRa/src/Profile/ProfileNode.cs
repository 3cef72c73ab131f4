/*
 * A view of one path in a profile store that holds no data itself: values are read from and
 * written to the store on every access. Parent and child lookups create new nodes over the same
 * store.
 */
namespace ElviRa.Profile
{
    public class ProfileNode : IProfile
    {
        private readonly IProfileStore _store;
        private readonly ProfilePath _path;

        public ProfileNode(IProfileStore store, ProfilePath path)
        {
            _store = store;
            _path = path;
        }

        string IProfile.Path
        {
            get { return _path.ToString(); }
        }

        string IProfile.Name
        {
            get { return _path.Name; }
        }

        string IProfile.Value
        {
            get { return _store.GetValue(_path); }
            set { _store.SetValue(_path, value); }
        }

        IProfile IProfile.Parent
        {
            get
            {
                // The root has no parent, so null is returned there.
                return _path.IsRoot ? null : new ProfileNode(_store, _path.Parent);
            }
        }

        IProfile IProfile.this[string childpath]
        {
            get
            {
                // An empty path returns this node. Other paths are resolved relative to this node,
                // or from the root when they start with '/'. A null path throws on the Length
                // access.
                return childpath.Length == 0 ? this : new ProfileNode(_store, _path.ResolvePath(childpath));
            }
        }
    }
}
