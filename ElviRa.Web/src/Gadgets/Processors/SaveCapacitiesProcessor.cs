/*
 * Capacity variant of the asset save: its processor list lacks the "_op" ignore rule and ends with
 * a setter that deletes a capacity when given an empty value. Saving is further limited to assets
 * whose "Value" attribute holds a real value, so an empty capacity is never written and never
 * appears in "ChangedAssets".
 */
using System.Collections;
using ElviRa.Meta;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Gadgets.Processors {

    public class SaveCapacitiesProcessor : SaveAssetsProcessor {

        protected override SaveProcessor[] SaveProcessors { get { return _saveCapacitiesProcessors; } }
        protected override string PropertyName { get { return "SaveCapacities"; } }

        /// <summary>
        /// Example: a context whose Value was set to a non-empty value passes every check and falls
        /// back to the base rule; one with no Value attribute on the asset, or a null, DB.Null or
        /// null-string Value, returns false and is not saved.
        /// </summary>
        protected override bool ProcessSave(SaveContext context) {
            if (context.Asset != null) {
                var valueAttribute = context.Asset.GetAttribute(context.Asset.AssetType.GetAttributeDefinition("Value"));
                if (valueAttribute != null) {
                    var value = valueAttribute.Value;
                    if (value != null && value != DB.Null && !new DB.Str(value).IsNull)
                        // we don't want to save empty capacities.  Just ignore.
                        return base.ProcessSave(context);
                }
            }
            return false;
        }

        /// <summary>
        /// Static, so one list is shared by all instances, unlike the base class's per-instance
        /// list.
        /// </summary>
        static readonly SaveProcessor[] _saveCapacitiesProcessors =
                                                                        new SaveProcessor[] {
                                                                        new IgnoreProcessor("_type"), new IgnoreProcessor("_oid_return_key"),
                                                                        new NewContextProcessor(), new ChangeCommentProcessor(), new SetMultiValueProcessor(),
                                                                        new CapacityDeleteOnNullValueProcessor()
                                                                };

        /// <summary>
        /// Takes the place of SetSingleValueProcessor for capacity keys.
        /// </summary>
        protected class CapacityDeleteOnNullValueProcessor : SaveProcessor {

            public override StateList Process(IDictionary parms, SaveContext context, ProcessSaveDelegate saveHandler, object key, object value, int pass) {
                var attribname = key as string;
                if (!string.IsNullOrEmpty(attribname)) {
                    var def = GetAttributeDefinitionOrNull(attribname);
                    if (def != null && !def.IsMultivalue && !def.IsReadOnly) {
                        // Null, DB.Null and any value whose text is empty all count as empty.
                        if (value == null || DB.Null == value || value.ToString() == "" ) {
                            // The delete runs immediately during the first pass, not at save time,
                            // and is skipped when the context's oid is null.
                            Oid contextoid = context.Asset.Oid.Momentless;
                            if (!contextoid.IsNull) {
                                var operation = Global.MetaModel.GetOperation("Capacity.Delete");
                                Global.Services.Execute(operation, contextoid, null);
                            }
                        } else {
                            context.SetAttributeValue(def, value);
                        }
                        // an empty value for a capacity needs to remove the capacity, not set it to empty
                        return StateList.Complete;
                    }
                }
                return StateList.NoAction;
            }
        }
    }
}
