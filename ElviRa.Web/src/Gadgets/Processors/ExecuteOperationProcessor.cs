/*
 * Runs one or more operations, named by the comma-separated "Name" field, in sequence on one
 * asset. The oid returned by each operation is fed into the next. Optional JSON "Parameters" are
 * passed to every operation. Afterwards it copies oids into gadget parameters according to
 * "Settings", marks data changed, and can register a formatted "FinalScript".
 */
using System.Collections;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ElviRa.Web.Gadgets.Processors
{
    public class ExecuteOperationProcessor : GadgetParameterConsumerProcessor
    {
        public override string PropertyName => "ExecuteOperation";

        protected override void InternalProcess(GadgetParameters parms, object obj)
        {
            IDictionary dict = (IDictionary)obj;
            IDictionary setDict = new Dictionary<string, object>();
            var operationNames = ((string)dict["Name"]).Split(',');
            Oid oid = Oid.FromToken((string)dict["Oid"], Global.MetaModel);
            if (dict.Contains("Parameters"))
            {
                // "Parameters" must be a JSON object string, and it replaces the empty default
                // dictionary.
                setDict = JsonConvert.DeserializeObject<Dictionary<string, object>>((string)dict["Parameters"]);
            }
            foreach (string nextName in operationNames) {
                // Operations are looked up on the meta model by name. For example, "Copy,Close"
                // closes the asset that Copy returned, not the original one.
                oid = (Oid)Global.MetaModel.GetOperation(nextName).Execute(oid, Global.Services, setDict, null);
            }

            SetSettings(parms, dict, oid);

            ChangeMarker.MarkDataChanged(parms);

            string finalScript = dict["FinalScript"] as string;
            if (finalScript != null) {
                    // In the script, {0} is the resulting asset type, {1} is its key and {2} is
                    // the gadget ID.
                    parms.Gadget.ScriptSite.RegisterScript(string.Format(finalScript, oid.AssetType, oid.Key, parms.Gadget.ID));
            }
        }

        /// <summary>
        /// "Settings" has the form "key=value;key=value". "$oid" (any case) stores the original oid
        /// token, and "$newoid" stores the momentless token of the final oid. For example,
        /// "Target=$newoid" sets parms["Target"] to the final token. Any other value is ignored.
        /// </summary>
        static void SetSettings(IDictionary parms, IDictionary dict, Oid oid) {
            var settings = dict["Settings"] as string;
            if (!string.IsNullOrEmpty(settings)) {
                var clauses = settings.Split(';');
                foreach (var clause in clauses) {
                    var keyValue = clause.Split('=');
                    var key = keyValue[0];
                    var value = keyValue[1];
                    switch (value.ToLowerInvariant()) {
                        case "$oid":
                            parms[key] = dict["Oid"];
                            break;
                        case "$newoid":
                            parms[key] = oid.Momentless.Token;
                            break;
                    }
                }
            }
        }
    }
}
