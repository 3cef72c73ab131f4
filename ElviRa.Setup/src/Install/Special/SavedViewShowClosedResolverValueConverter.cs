/*
 * Replaces the old Closed filter of the task/test list in a saved view's profileFilters with an
 * AssetState filter. It overrides ConvertSavedView, so it runs inside the parent's load, convert
 * and save loop. It changes only views whose profileFilters hold the old entry; all others return
 * null and stay as they are.
 */
using Microsoft.CSharp;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ElviRa.Setup.Install.Special
{
    public class SavedViewShowClosedResolverValueConverter : SavedViewPartsConverter
    {
        private const string _active = "64";
        private const string _closed = "128";
        private const string _includeClosed = "128,64";

        private string OldFilterItemName = "Planning/WorkitemPlanning/TaskTestList/Filter/Closed";
        private string NewFilterItemName = "Planning/WorkitemPlanning/TaskTestList/Filter/AssetState";

        private string ProfileFilters = "profileFilters";

        public SavedViewShowClosedResolverValueConverter(object connection) : base(connection)
        {
        }

        public override IDictionary<string, object> ConvertSavedView(IDictionary<string, object> deserialized)
        {
            if (!deserialized.ContainsKey(ProfileFilters))
            {
                return null;
            }
            dynamic deserializedProfileFilters = deserialized[ProfileFilters];
            if (deserializedProfileFilters == null)
            {
                return null;
            }
            // profileFilters is a Json.NET JObject inside the deserialized dictionary; ToObject
            // builds a separate string dictionary for the lookup, while the edits below go to the
            // JObject itself.
            dynamic filterItems = deserializedProfileFilters.ToObject<Dictionary<string, string>>();
            if (filterItems == null)
            {
                return null;
            }
            string value = _active;
            if (filterItems.TryGetValue(OldFilterItemName, out value))
            {
                // For example, Closed = "true" becomes AssetState "128,64", while "false" or any
                // other text becomes "64".
                if (value == "true")
                {
                    value = _includeClosed;
                }
                else
                {
                    value = _active;
                }
                ((dynamic)deserialized[ProfileFilters]).Remove(OldFilterItemName);
                ((dynamic)deserialized[ProfileFilters])[NewFilterItemName] = value;
                return deserialized;
            }
            return null;
        }
    }
}
