/*
 * Setter-only hook through which an IPersonalConfigRepository, named ConfigRepository, is
 * supplied.
 */
using ElviRa.DocumentStorage;

namespace ElviRa.Web.Injection
{
    public interface INeedMemberRepository
    {
        IPersonalConfigRepository ConfigRepository { set; }
    }
}
