/*
 * Exposes the current member id and role as strings.
 */
using System.Web.Security;

namespace ElviRa.Web.DomainServices {
    public interface IUserService {
        string MemberId { get; }

        string MemberRole { get; }
    }
}
