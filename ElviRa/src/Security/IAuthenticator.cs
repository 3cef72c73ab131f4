/*
 * Issues a Ticket from a principal and an untyped secret, then checks that ticket either as a bool
 * result or through a void call.
 */
namespace ElviRa.Security {
    public interface IAuthenticator {
        string Identity { get; }
        int ActiveCount { get; }
        Ticket Authenticate(string principal, object secret);
        bool IsValid(Ticket ticket);
        void Validate(Ticket ticket);
	    void InvalidateActiveUserCount();
    }
}
