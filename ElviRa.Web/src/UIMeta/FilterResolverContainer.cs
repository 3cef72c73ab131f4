/*
 * Entities for named filter resolvers: each instance holds a name and a value, and a container
 * holds a list of these instances.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;



[Entity]
public interface FilterResolverInstance : IEntity
{
    string Name { get; set; }
    string Value { get; set; }
}

[Entity]
public interface IFilterResolverContainer : IEntity
{
    Vector<FilterResolverInstance> Resolvers { get; }
}
