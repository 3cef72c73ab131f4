/*
 * Named query for entities of type T, built against a meta model.
 */
using ElviRa.Meta;

namespace ElviRa.Model
{
    public interface INamedQuery<T>
        where T : Entity
    {
        IQuery2 GetQuery(IMetaModel meta);
    }
}
