/*
 * Setter-only hook through which the user IEntitySpace is supplied.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.Injection
{
    public interface INeedUserEntitySpace
    {
        IEntitySpace UserEntitySpace { set; }
    }
}
