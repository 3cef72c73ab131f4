/*
 * Finds valid values for a relation by asking a series of strategies in turn. RetrieveWithContext
 * builds a temporary asset from a dictionary of attribute values and passes it to
 * RetrieveForAsset, which returns the first non-empty result that any strategy gives.
 */
using ElviRa.Utility;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.ValidValues
{
    public class ValidValueService : IProvideValidValues
    {
        private IValidValueStrategies _strategies;

        public ValidValueService(IValidValueStrategies strategies)
        {
            _strategies = strategies;
        }
        public AssetList RetrieveWithContext(IAttributeDefinition relation, IDictionary<string, object> context, IEnumerable<IAttributeDefinition> selection, IAttributeDefinition orderBy)
        {
            var contextAsset = new StandardAsset(relation.AssetType);
            // A missing Name gets a placeholder value, and it is added to the caller's own
            // dictionary, so it is also set on the asset below.
            if (!context.ContainsKey("Name"))
                context.Add("Name","Temp");
            // Null values and null Oids are skipped, so those attributes stay unset on the
            // temporary asset.
            context
                .Where(kv => kv.Value != null && !(kv.Value is Oid && ((Oid)kv.Value).IsNull))
                .ForEach<KeyValuePair<string, object>>(
              kv => contextAsset.SetAttributeValue(relation.AssetType.GetAttributeDefinition(kv.Key), kv.Value));

            return RetrieveForAsset(contextAsset, relation, selection, orderBy);
        }


        public AssetList RetrieveForAsset(Asset asset, IAttributeDefinition relation, IEnumerable<IAttributeDefinition> selection, IAttributeDefinition orderBy, Oid teamOid = null)
        {
            // The selection is built into a list once, so every strategy receives the same list
            // and the caller's sequence is not enumerated again.
            var selectionArray = selection.ToList();
            foreach (var strategy in _strategies)
            {
                var retrievedValues = strategy.RetrieveForAsset(asset, relation, selectionArray, orderBy, teamOid);
                // A null or empty result moves on to the next strategy, and if every strategy
                // fails an empty list is returned.
                if (retrievedValues != null && retrievedValues.Count > 0)
                    return retrievedValues;
            } 
            return new AssetList();
        }
    }
}
