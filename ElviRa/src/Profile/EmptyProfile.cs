/*
 * A profile that holds nothing. Its path is the root and its name is empty, its value reads as
 * null and writes are ignored, and every child lookup returns this same instance, so chained
 * lookups never yield null.
 */
namespace ElviRa.Profile {
    public class EmptyProfile : IProfile {
        public string Path {
            get { return "/"; }
        }

        public string Name {
            get { return string.Empty; }
        }

        public string Value {
            get {
                return null;
            }
            set {
            }
        }

        public IProfile Parent {
            get { return null; }
        }

        public IProfile this[string childpath] {
            get { return this; }
        }

        public void Delete() {
        }
    }
}
