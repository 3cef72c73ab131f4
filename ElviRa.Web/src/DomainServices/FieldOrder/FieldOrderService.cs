/*
 * Keeps a per-asset-type list of field names in a global configuration store and sorts items by
 * each field's position in that list. Sort reads name-to-position lookups from a snapshot built by
 * LoadAssetIndexLookups. Save and Append do a load, modify and store cycle under a lock, then
 * invalidate the snapshot so the next Sort sees the stored data. Items whose asset type or field
 * is not configured sort after configured ones, ordered by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.DocumentStorage;
using ElviRa.ServiceLocator;
using ElviRa.Threadsafe;

namespace ElviRa.Web.DomainServices.FieldOrder
{
    public sealed class FieldOrderService : IFieldOrderService
    {
        private const string Instance = "Default";
        private const string ConfigType = "CustomFieldOrder";

        /// <summary>
        /// Outer key is the asset type; inner map gives each configured field name its zero-based
        /// position in that type's list.
        /// </summary>
        private readonly Snapshot<IDictionary<string, IDictionary<string, int>>> _snapshot;
        /// <summary>
        /// Serializes the load, modify and store sequences in Save and Append so two writers in
        /// this instance do not overwrite each other's change.
        /// </summary>
        private readonly object _lock = new object();

        public FieldOrderService()
        {
            _snapshot = new Snapshot<IDictionary<string, IDictionary<string, int>>>(LoadAssetIndexLookups);
        }

        private IConfigRepository ConfigRepository
        {
            get { return Locator.Resolve<IConfigRepository>(); }
        }

        private IDictionary<string, List<string>> LoadConfiguration()
        {
            return ConfigRepository.RetrieveGlobal<IDictionary<string, List<string>>>(ConfigType, Instance)
                ?? new Dictionary<string, List<string>>();
        }

        public IEnumerable<T> Sort<T>(string parentAssetType, IEnumerable<T> list, Func<T, string> selectAttributeName)
        {
            var sortOrder = SortOrder(parentAssetType);
            // For a stored list ["b","a"] and items "a","c","b": b gets 0, a gets 1, c gets
            // int.MaxValue, so the result is b, a, c; ThenBy orders all unconfigured names by
            // name.
            return list.OrderBy(t => sortOrder(selectAttributeName(t))).ThenBy(selectAttributeName);
        }

        private Func<string, int> SortOrder(string assetType)
        {
            IDictionary<string, int> fieldIndexes;
            var index = GetAssetIndexLookups();

            // For an unknown asset type every attribute maps to int.MaxValue, so only the ThenBy
            // name ordering applies.
            return !index.TryGetValue(assetType, out fieldIndexes)
                       ? _ => int.MaxValue
                       : attributeToken =>
                         {
                             int orderIndex;
                             if (!fieldIndexes.TryGetValue(attributeToken, out orderIndex))
                             {
                                 orderIndex = int.MaxValue;
                             }

                             return orderIndex;
                         };
        }

        private IDictionary<string, IDictionary<string, int>> GetAssetIndexLookups()
        {
            return _snapshot.Get();
        }

        private IDictionary<string, IDictionary<string, int>> LoadAssetIndexLookups()
        {
            var configuration = LoadConfiguration();
            return configuration.ToDictionary(kvp => kvp.Key, kvp => GenerateIndexLookup(kvp.Value));
        }

        private static IDictionary<string, int> GenerateIndexLookup(IEnumerable<string> fields)
        {
            // ToDictionary throws if a stored list contains the same field name twice.
            return fields.Select((name, index) => new { name, index }).ToDictionary(a => a.name, a => a.index);
        }

        public void Save(string assetType, IEnumerable<string> fields)
        {
            lock (_lock)
            {
                var configuration = LoadConfiguration();
                // Replaces the whole list for the type; an empty list is stored as is.
                configuration[assetType] = fields.ToList();
                SaveConfiguration(configuration);
            }
        }

        public void Append(string assetType, string field)
        {
            lock (_lock)
            {
                var configuration = LoadConfiguration();
                List<string> configuredFields;
                // Only append if the fields are already configured
                if (configuration.TryGetValue(assetType, out configuredFields)
                    && configuredFields.Any() && !configuredFields.Contains(field))
                {
                    // The new field takes the last position, so it sorts after every field already
                    // configured rather than among the unconfigured ones.
                    configuredFields.Add(field);
                    SaveConfiguration(configuration);
                }
            }
        }

        private void SaveConfiguration(IDictionary<string, List<string>> configurations)
        {
            ConfigRepository.StoreGlobal(ConfigType, Instance, configurations);
            _snapshot.Invalidate();
        }
    }
}
