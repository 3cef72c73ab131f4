/*
 * Finds entities related to a parent by token, and fetches assets by oid.
 */
using System.Collections.Generic;

namespace ElviRa.Model
{
    public interface IAssociationFinder
    {
        IEnumerable<T> FindAssociated<T>(Entity forParent, string relationToken) where T : Entity, new();

        Asset Fetch(Oid oid);
    }
}
