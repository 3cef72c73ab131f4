namespace ElviRa.Web.Persistence
{
    /**
     * Simple registry for data mappers (Repository Pattern). This Singleton registry provides the
     * ability to get the data mapper responsible for given object type.
     */

    public interface IDataMapperRegistry
    {
        /**
         * @param T The generic type is used to allow a registry implementation to use this to
         *   get the type (T).
         */
        IMapper<T> GetMapper<T>();
        /// <summary>
        /// Try form of GetMapper; it returns false instead of giving a mapper when none is
        /// registered.
        /// </summary>
        bool TryGetMapper<T>(out IMapper<T> mapper);
    }
}
