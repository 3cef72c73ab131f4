/*
 * Deletes or saves one of the user's saved context entries from a "MyContexts" payload. The
 * payload holds a target key, an optional delete flag, a name, and a map from asset type tokens to
 * lists of oid tokens.
 */
using System.Collections;

namespace ElviRa.Web.Gadgets.Processors {
    public class EditContextProcessor : GadgetParameterConsumerProcessor {
        public override string PropertyName => "MyContexts";

        protected override void InternalProcess(GadgetParameters parms, object obj) {
            IDictionary myContexts = (IDictionary)obj;

            var targetKey = (string)myContexts["TargetKey"];

            var delete = myContexts["Delete"] as bool?;

            // Deletion happens only when "Delete" is a boolean true. A missing or non-boolean
            // value falls through to a save.
            if (delete.HasValue && delete.GetValueOrDefault()) {
                DeleteEntry(targetKey);
            }
            else {
                SaveEntry(targetKey, myContexts);
            }
        }

        private static void DeleteEntry(string targetKey) {
            var myFilterProfileManager = MyFilterProfileManager.Create();
            myFilterProfileManager.DeleteEntry(targetKey);

        }

        private static void SaveEntry(string targetKey, IDictionary myContexts) {
            var myFilterProfileManager = MyFilterProfileManager.Create();

            var name = (string)myContexts["Name"];

            // A null or empty target key creates a new entry. Otherwise the existing entry with
            // that key is loaded.
            var entry = string.IsNullOrEmpty(targetKey) ? myFilterProfileManager.CreateEntry() : myFilterProfileManager.GetEntry(targetKey);

            entry.Name = name;
            // Clearing before re-adding makes the submitted "Entries" map replace the entry's
            // contents instead of merging with them.
            entry.Clear();

            var entries = (IDictionary)myContexts["Entries"];
            // For example, {"Story": ["Story:1", "Story:2"]} adds two Story oids under the Story
            // asset type.
            foreach (string assetTypeToken in entries.Keys) {
                IAssetType assetType = Global.MetaModel.GetAssetType(assetTypeToken);
                var oidTokens = (IEnumerable)entries[assetTypeToken];
                foreach (string oidToken in oidTokens) {
                    Oid oid = Oid.FromToken(oidToken, Global.MetaModel);
                    entry.Add(assetType, oid);
                }
            }
        }
    }
}
