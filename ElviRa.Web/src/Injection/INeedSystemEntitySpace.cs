/*
 * Setter-only hook through which the system IEntitySpace is supplied.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.Injection
{
    public interface INeedSystemEntitySpace
    {
        IEntitySpace SystemEntitySpace { set; }
    }
}
