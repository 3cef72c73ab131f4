/*
 * Answers login, default-role and profile-key questions for a member identified by an integer id.
 */
namespace ElviRa.Security {
    public interface IMemberAccountTracker {
        bool IsLoginAllowed(int memberId);
        string DefaultRoleName(int memberId);
        string ProfileKey(int memberId);
    }
}
