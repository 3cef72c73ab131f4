/*
 * Splits login access into reads (user lookup by name, email or id, login count, stored reset-key
 * hash) and writes (setting the reset-key hash and the password).
 */
namespace ElviRa.Domain
{
    public interface ILoginGetService
    {
        Login GetUserInfoForReset(string usernameOrEmail);
        int GetNumberOfLogins(string usernameOrEmail);
        Login GetUserById(int userId);
        byte[] GetResetKeyHash(int userId);
    }

    public interface ILoginUpdateService
    {
        void SetResetKeyHash(byte[] hash, int memberId);
        void SetPassword(string password, int memberId);
    }
}
