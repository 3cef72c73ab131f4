/*
 * Creates a fresh Query2 for the given oid behind the IQueryFactory interface.
 */
namespace ElviRa.Domain.Operations
{
    public class QueryFactory : IQueryFactory
    {
        public IQuery2 BuildQueryFor(Oid _oid) {
            return new Query2(_oid);
        }
    }
}
