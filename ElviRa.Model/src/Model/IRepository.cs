/*
 * Repository loading entities of type T by oid, oid token or asset, or all results of a named
 * query.
 */
using System.Collections.Generic;

namespace ElviRa.Model
{
    public interface IRepository
    {
        T Find<T>(Oid oid) where T : Entity;
        T Find<T>(string oidToken) where T : Entity;
        T Find<T>(Asset asset) where T : Entity;
        IEnumerable<T> FindAll<T>(INamedQuery<T> namedQuery) where T : Entity;
    }
}
