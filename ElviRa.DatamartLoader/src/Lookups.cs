/*
 * Builds key-to-value lookup functions from lookup tables: each call opens a new
 * LookupsConnection, reads the named table into a dictionary during the call, and turns that
 * dictionary into a function.
 */
using System;
using System.Collections.Generic;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus
{
    public static class Lookups
    {
        public static Func<K, V> GetLookupFrom<K, V>(string dimensionName) {
            var l = new LookupsConnection();
            IDictionary<K,V> dict = l.Table(dimensionName).GetDictionary<K, V>();
            return dict.MappingFunction();

        }

        public static Func<K, V> GetLookupFrom<K, V>(string dimensionName, string keyColumn, string valueColumn)
        {
            var l = new LookupsConnection();
            // Unlike the first overload, which leaves the choice of columns to GetDictionary, this
            // one reads AllRecords and takes keys and values from the named columns.
            IDictionary<K,V> dict = l.Table(dimensionName).AllRecords.GetDictionary<K, V>(keyColumn, valueColumn);
            return dict.MappingFunction();

        }
    }
}
