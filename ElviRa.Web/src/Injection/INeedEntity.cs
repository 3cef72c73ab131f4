/*
 * Setter-only hook through which an IEntity is supplied.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.Injection
{
    public interface INeedEntity
    {
        IEntity Entity { set; }
    }
}
