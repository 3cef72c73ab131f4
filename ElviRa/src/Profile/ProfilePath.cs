/*
 * Immutable tree of path segments, in which each path is a parent reference plus a name. Every
 * non-root path is created through GetChild, which interns it so that each parent/name pair maps
 * to one shared instance. Equal paths are therefore the same object, so ProfilePath works as a
 * hashtable key on plain reference equality. String paths are split on '/', resolved segment by
 * segment from this path or from the root, and rendered back by walking up through the parents.
 */
using System;
using System.Collections.Concurrent;
using System.Text;

namespace ElviRa.Profile
{
    public class ProfilePath
    {
        private readonly ProfilePath _parent;
        private readonly string _name;

        public static readonly ProfilePath RootPath = new ProfilePath();
        /// <summary>
        /// Interning table. Its comparer checks parent and name by reference, which works because
        /// parents are themselves interned and names go through string.Intern. Entries are never
        /// removed.
        /// </summary>
        private static readonly ConcurrentDictionary<ProfilePath, ProfilePath> _profilePaths = new ConcurrentDictionary<ProfilePath, ProfilePath>(new Comparer());
        private static ProfilePath Intern(ProfilePath path)
        {
            return _profilePaths.GetOrAdd(path, path);
        }

        private ProfilePath()
        {
            _name = string.Empty;
        }

        public static ProfilePath GetAbsolute(string[] parts)
        {
            return RootPath.GetRelative(parts);
        }

        internal ProfilePath GetRelative(string[] parts)
        {
            ProfilePath path = this;

            foreach(string name in parts)
            {
                switch(name)
                {
                    case "":
                    case ".":
                        // "" means a redundant "/" (which is ignored)
                        // "." naturally means the current node
                        break;
                    case "..":
                        // ".." at the root stays at the root, so "../a" resolved from the root
                        // gives "/a".
                        if(path.Parent != null)
                            path = path.Parent;

                        break;
                    default:
                        path = path.GetChild(name);
                        break;
                }
            }

            return path;
        }

        internal ProfilePath GetChild(string name)
        {
            // Interning the name string is required for the comparer's reference check on names to
            // match equal names.
            return Intern(new ProfilePath(this, string.Intern(name)));
        }

        private sealed class Comparer : System.Collections.Generic.IEqualityComparer<ProfilePath>
        {
            public bool Equals(ProfilePath x, ProfilePath y) {
                return ReferenceEquals(x._parent, y._parent) && ReferenceEquals(x._name, y._name);
            }

            public int GetHashCode(ProfilePath path) {
                return (System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(path._parent) * 397) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(path._name);
            }
        }

        private ProfilePath(ProfilePath parent, string name)
        {
            _parent = parent;
            _name = name;
        }

        internal ProfilePath Parent {
            get { return _parent; }
        }

        internal string Name {
            get { return _name; }
        }

        internal bool IsRoot {
            // Reference comparison, valid because RootPath is the only path with no parent that is
            // ever created.
            get { return this == RootPath; }
        }

        internal ProfilePath ResolvePath(string childpath)
        {
            if(string.IsNullOrEmpty(childpath))
                return this;
            
            string[] parts = childpath.Split(new[] {'/'});
            // "/a/b" splits into "", "a", "b". The leading empty part is skipped by GetRelative,
            // as are repeated or trailing slashes.
            return childpath[0] != '/' ? GetRelative(parts) : GetAbsolute(parts);
        }

        public override string ToString() {
            // The root is handled separately because its empty name would otherwise render as "".
            if(IsRoot)
                return "/";

            StringBuilder result = new StringBuilder(1024);
            ToString(result);
            return result.ToString();
        }

        /// <summary>
        /// Recurses up to the root, whose empty name is followed by "/". For /a/b this yields "" +
        /// "/" + "a" + "/" + "b" = "/a/b".
        /// </summary>
        private void ToString(StringBuilder result) {
            if(_parent != null) {
                _parent.ToString(result);
                result.Append("/");
            }

            result.Append(_name);
        }
    }
}
