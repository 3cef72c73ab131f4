/*
 * Wraps another profile and forwards every IProfile member to it, and also exposes an ordered,
 * indexable list of child profiles. The child names come from the base profile's entry named after
 * the base plus "Children", followed by numbered continuation entries "…Children1", "…Children2"
 * and so on, all joined by commas. The list is built on first use and then cached, so later edits
 * of those entries are not reflected.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ElviRa.Profile {
    public class ChildEnumeratingProfile : IProfile, IEnumerable<IProfile> {
        private IProfile _baseprofile;
        /// <summary>
        /// Null until Children is first read, then holds the resolved children for the life of this
        /// object.
        /// </summary>
        private IProfile[] _children;

        public ChildEnumeratingProfile(IProfile baseprofile) {
            _baseprofile = baseprofile;
        }

        private string ChildListingName {
            get { return _baseprofile.Name + "Children"; }
        }

        private string ChildListing {
            get {
                string value = _baseprofile[ChildListingName].Value;

                // Numbering starts at 1 and stops at the first missing entry. For example, with
                // Children1 and Children3 present but Children2 absent, Children3 is ignored.
                for(int i = 1; ; i++) {
                    string nextvalue = _baseprofile[ChildListingName + i].Value;
                    if(nextvalue == null)
                        break;
                    // If the unnumbered entry is null, this concatenation yields a leading comma
                    // (",c"). The empty part it creates is dropped by RemoveEmptyEntries in
                    // ChildNames.
                    value += "," + nextvalue;
                }

                // With no entries at all the result is empty, so Split returns no names and the
                // profile has zero children.
                return value ?? String.Empty;
            }
        }

        private string[] ChildNames {
            get {
                return ChildListing.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        private IProfile[] Children {
            get {
                if(_children == null) {
                    string[] names = ChildNames;
                    _children = new IProfile[names.Length];
                    for(int i = 0; i < names.Length; i++) {
                        // Each name is looked up as a child path of the base profile, in the order
                        // it was listed.
                        _children[i] = _baseprofile[names[i]];
                    }
                }
                return _children;
            }
        }

        public IEnumerator<IProfile> GetEnumerator() {
            return ((IEnumerable<IProfile>)Children).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return Children.GetEnumerator();
        }

        public IProfile this[int index] {
            get {
                // An index outside 0..Count-1 throws from the array access.
                return Children[index];
            }
        }

        public int Count {
            get {
                return Children.Length;
            }
        }

        #region IProfile Members

        public IProfile this[string childpath] {
            get {
                return _baseprofile[childpath];
            }
        }

        public string Path {
            get {
                return _baseprofile.Path;
            }
        }

        public string Value {
            get {
                return _baseprofile.Value;
            }
            set {
                _baseprofile.Value = value;
            }
        }

        public string Name {
            get {
                return _baseprofile.Name;
            }
        }

        public IProfile Parent {
            get {
                return _baseprofile.Parent;
            }
        }
        #endregion
    }
}
