using System.Collections.Generic;

namespace ElviRa.DocumentStorage
{
    /// <summary>
    /// Repository for personal config, which are settings for a single member.
    /// </summary>
    public interface IPersonalConfigRepository
    {
        /// <summary>
        /// Retrieve a personal object by its type/instance pair.
        /// </summary>
        /// <typeparam name="T">type (or spec) of the personal object</typeparam>
        /// <param name="type">logical type of the config object</param>
        /// <param name="instance">unique instance within a type</param>
        /// <returns>a reconstituted personal object instance</returns>
        T RetrievePersonal<T>(int member, string type, string instance);
        
        /// <summary>
        /// Retrieve all personal objects, by type.
        /// </summary>
        /// <typeparam name="T">type of the personal object</typeparam>
        /// <param name="type">type</param>
        /// <returns>a set of instance id to value for the personal objects</returns>
        IEnumerable<KeyValuePair<string, T>> RetrievePersonal<T>(int member, string type);
        
        /// <summary>
        /// Store a personal configuration object.
        /// </summary>
        /// <typeparam name="T">spec type of the object being stored</typeparam>
        /// <param name="type">logical type of the object, used for query</param>
        /// <param name="instance">an instance within the type</param>
        /// <param name="value">the object, which must be json-serializable; conventional POCOs are fine</param>
        void StorePersonal<T>(int member, string type, string instance, T value);

        /// <summary>
        /// Delete a personal by its type and instance
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="instance">instance within the type</param>
        void DeletePersonal(int member, string type, string instance);
    }
}
