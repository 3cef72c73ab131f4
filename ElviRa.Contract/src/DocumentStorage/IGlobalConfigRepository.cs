using System.Collections.Generic;

namespace ElviRa.DocumentStorage
{
    /// <summary>
    /// Repository for global config, which are settings for the server instance.
    /// </summary>
    public interface IGlobalConfigRepository
    {
        /// <summary>
        /// Retrieve a global object by its type/instance pair.
        /// </summary>
        /// <typeparam name="T">type (or spec) of the global object</typeparam>
        /// <param name="type">logical type of the config object</param>
        /// <param name="instance">unique instance within a type</param>
        /// <returns>a reconstituted global object instance</returns>
        T RetrieveGlobal<T>(string type, string instance);

        /// <summary>
        /// Retrieve all global objects, by type.
        /// </summary>
        /// <typeparam name="T">type of the global object</typeparam>
        /// <param name="type">type</param>
        /// <returns>a set of instance id to value for the global objects</returns>
        IEnumerable<KeyValuePair<string, T>> RetrieveGlobal<T>(string type);

        /// <summary>
        /// Store a global configuration object.
        /// </summary>
        /// <typeparam name="T">spec type of the object being stored</typeparam>
        /// <param name="type">logical type of the object, used for query</param>
        /// <param name="instance">an instance within the type</param>
        /// <param name="value">the object, which must be json-serializable; conventional POCOs are fine</param>
        void StoreGlobal<T>(string type, string instance, T value);

        /// <summary>
        /// Delete a global by its type and instance
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="instance">instance within the type</param>
        void DeleteGlobal(string type, string instance);
    }
}
