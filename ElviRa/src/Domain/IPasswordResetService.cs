/*
 * Creates a password reset for a user name or email, then validates its key, resolves the login
 * and sets the new password.
 */
using ElviRa.Security;

namespace ElviRa.Domain
{
    public interface IPasswordResetService
    {
        PasswordReset GeneratePasswordResetObject(string usernameOrEmail);
        string SetNewPassword(string key, string password);
        bool ValidKey(string key);
        Login GetLoginFromKey(string key);
    }
}
