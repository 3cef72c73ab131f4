/*
 * Setter-only hook through which the request IEntitySpace is supplied.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.Injection
{
    public interface INeedRequestEntitySpace
    {
        IEntitySpace RequestEntitySpace { set; }
    }
}
