namespace ElviRa.Web.Persistence
{
    /**
     * Simple API to perform simple unit of work operations through the datamapper.
     */

    public interface IMapper<T>
    {
        /// <summary>
        /// FindById, Save and Delete work through a single mapper for one type.
        /// </summary>
        T FindById(string oid);
        void Save(T entity);
        void Delete(string oid);
        /// <summary>
        /// The parameter name is oid, but IDatabase.New passes a parent context oid.
        /// </summary>
        T New(string oid);
    }
}
