/*
 * Base for reusable queries that build an IQuery2 from the meta model; Repository.FindAll consumes
 * them.
 */
using ElviRa.Meta;

namespace ElviRa.Model {
    public abstract class NamedQuery<T> : INamedQuery<T> where T : Entity {
        public abstract IQuery2 GetQuery(IMetaModel meta);
    }
}
