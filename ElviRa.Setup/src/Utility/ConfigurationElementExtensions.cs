/*
 * Fluent helpers over Microsoft.Web.Administration configuration elements. The setters return the
 * element they change, so calls can be chained. The collection helpers find an entry by one key
 * attribute, then update it in place, add it, or drop it. Nothing is saved here: changes stay
 * pending in the owning ServerManager until it commits.
 */
using System;
using System.Linq;
using Microsoft.Web.Administration;

namespace ElviRa.Setup.Utility
{
    internal static class ConfigurationElementExtensions
    {
        public static ConfigurationElement Enable(this ConfigurationElement config, bool value)
        {
            config["enabled"] = value;
            return config;
        }

        public static ConfigurationElement Set(this ConfigurationElement config, string setting, object value)
        {
            config[setting] = value;
            return config;
        }

        /// <summary>
        /// Finds the first element whose key attribute equals attributeValue. string.Equals(object)
        /// is true only for a string with the same characters, so the match is case-sensitive and a
        /// non-string attribute never matches.
        /// </summary>
        static bool Find(this ConfigurationElementCollection collection, string uniqueAttribute, string attributeValue, out ConfigurationElement element) 
            { return (element = collection.FirstOrDefault(e => attributeValue.Equals(e[uniqueAttribute]))) != null; }

        /// <summary>
        /// Upsert keyed on one attribute. An existing entry is passed to configure as it is. A
        /// missing one is created with the key already set and then configured. Returns the
        /// collection for chaining.
        /// </summary>
        public static ConfigurationElementCollection ConfigureElement(this ConfigurationElementCollection collection, string uniqueAttribute, string attributeValue, Action<ConfigurationElement> configure)
        {
            ConfigurationElement result;
            if(collection.Find(uniqueAttribute, attributeValue, out result))
            {
                configure(result);
            }
            else
            {
                collection.Create(uniqueAttribute, attributeValue, configure);
            }

            return collection;
        }

        /// <summary>
        /// The new element gets the key before configure runs. Collections whose schema merges by
        /// appending take it at the end; all others get it at index 0. Returns the added element.
        /// </summary>
        public static ConfigurationElement Create(this ConfigurationElementCollection collection, string uniqueAttribute, string attributeValue, Action<ConfigurationElement> configure)
        {
            var result = collection.CreateElement().Set(uniqueAttribute, attributeValue);
            configure(result);
            return collection.Schema.IsMergeAppend ? collection.Add(result) : collection.AddAt(0, result);
        }

        /// <summary>
        /// Removes the first matching entry; a missing key leaves the collection unchanged.
        /// </summary>
        public static ConfigurationElementCollection Remove(this ConfigurationElementCollection collection, string uniqueAttribute, string attributeValue)
        {
            ConfigurationElement element;
            if(collection.Find(uniqueAttribute, attributeValue, out element))
            {
                collection.Remove(element);
            }

            return collection;
        }
    }
}
