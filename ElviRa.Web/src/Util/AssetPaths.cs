/*
 * Maps asset type tokens to detail page paths, read once at construction from child profiles, with
 * each name as key and each value as path.
 */
using ElviRa.Profile;
using System.Collections.Specialized;

namespace ElviRa.Web.Util {
    internal class AssetPaths {
        public StringDictionary Paths {
            get; 
            private set; 
        }

        public AssetPaths(AssetPathsProfile profile) {
            Paths = LoadPaths(profile);
        }

        private static StringDictionary LoadPaths(IProfile profile) {
            var paths = new StringDictionary();
            using (var pc = new ChildEnumeratingProfile(profile).GetEnumerator()) {
                while (pc.MoveNext()) {
                    var p = pc.Current; 
                    // StringDictionary keys are case-insensitive, and a second child with the same
                    // name makes Add throw.
                    paths.Add(p.Name, p.Value);
                }
            }
            return paths;
        }
    }
}
