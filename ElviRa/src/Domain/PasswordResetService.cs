/*
 * Runs a password reset in two steps. GeneratePasswordResetObject resolves one account from a
 * username or email and issues a ticket signed with the application key. It stores only a hash of
 * the ticket's Base64 text through the update service and returns that text with the email.
 * SetNewPassword later accepts the text, checks its signature and its stored hash, and then sets
 * the password, which also clears the hash. Invalid input raises SecurityException instead of
 * returning a status.
 */
using ElviRa.Security;

namespace ElviRa.Domain
{
    public sealed class PasswordResetService : IPasswordResetService
    {
        private readonly ILoginGetService _loginGetService;
        private readonly ILoginUpdateService _loginUpateService;
        private readonly byte[] _signingKey;

        public PasswordResetService(
            ILoginGetService loginGetService,
            ILoginUpdateService loginUpateService,
            IAppSigningKey appSigningKey
            )
        {
            _loginGetService = loginGetService;
            _loginUpateService = loginUpateService;
            _signingKey = appSigningKey.AppSigningKey;
        }

        public PasswordReset GeneratePasswordResetObject(string usernameOrEmail)
        {
            // Every rejection in this method throws the same message, so a caller cannot tell a
            // missing account from an ambiguous one or from one without a usable email.
            if (string.IsNullOrWhiteSpace(usernameOrEmail))
            {
                throw new SecurityException("Violation'PasswordReset'AmbigiousAccountError");
            }
            var loginCount = _loginGetService.GetNumberOfLogins(usernameOrEmail);
            // Exactly one match is required. Zero matches, or several (for example one login's
            // username equal to another's email), fail before any ticket is made.
            if (loginCount != 1)
            {
                throw new SecurityException("Violation'PasswordReset'AmbigiousAccountError");
            }
            var user = _loginGetService.GetUserInfoForReset(usernameOrEmail);
            if (string.IsNullOrWhiteSpace(user.Email))
            {
                throw new SecurityException("Violation'PasswordReset'AmbigiousAccountError");
            }
            if (!new EmailAddress(user.Email).IsValid())
            {
                throw new SecurityException("Violation'PasswordReset'AmbigiousAccountError");
            }
            // The ticket binds the member id and is signed with _signingKey, which Verify checks
            // later.
            var ticket = new PasswordResetTicket(_signingKey, user.MemberId.Value);
            var ticketString = System.Convert.ToBase64String(ticket.GetBytes());
            // Only the hash of the ticket text is stored. Issuing a new ticket replaces the
            // previous hash, so earlier tickets stop matching.
            var hashObject = new PasswordHash(ticketString);
            _loginUpateService.SetResetKeyHash(hashObject.Hash, user.MemberId.Value);
            return new PasswordReset(user.Email, ticketString);
        }

        public string SetNewPassword(string key, string password)
        {
            if (string.IsNullOrWhiteSpace(password))
            {
                throw new SecurityException("Violation'PasswordReset'EmptyPassword");
            }
            // ValidKey runs before the login lookup, so GetLoginFromKey only sees tickets whose
            // signature and stored hash both check out.
            if (!ValidKey(key))
            {
                throw new SecurityException("Violation'PasswordReset'InvalidTicket");
            }
            var user = GetLoginFromKey(key);
            if (!user.MemberId.HasValue)
            {
                throw new SecurityException("Violation'PasswordReset'InvalidTicket");
            }
            _loginUpateService.SetPassword(password, user.MemberId.Value);
            // Returns the username so the caller can identify the account that was changed.
            return user.Username;
        }

        /// <summary>
        /// A key passes only if it parses, its signature verifies with the app key, and the stored
        /// hash for its user matches the exact text. A correctly signed ticket fails if there is no
        /// stored hash, either because it was never issued or because it was already used.
        /// </summary>
        public bool ValidKey(string key)
        {
            var resetTicket = DeserializeResetTicket(key);
            if (resetTicket == null || !resetTicket.Verify(_signingKey))
            {
                return false;
            }
            var hashBytes = _loginGetService.GetResetKeyHash(resetTicket.UserId);
            return hashBytes != null && new PasswordHash(hashBytes).Matches(key);
        }

        public Login GetLoginFromKey(string key)
        {
            var resetTicket = DeserializeResetTicket(key);
            if (resetTicket == null)
            {
                throw new SecurityException("Violation'PasswordReset'InvalidTicket");
            }
            return _loginGetService.GetUserById(resetTicket.UserId);
        }

        /// <summary>
        /// Returns null for null or empty text, for text that is not Base64, or for bytes the
        /// ticket constructor rejects with SecurityException. Other exceptions still propagate.
        /// </summary>
        private static PasswordResetTicket DeserializeResetTicket(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                try
                {
                    var bytes = System.Convert.FromBase64String(text);
                    return new PasswordResetTicket(bytes);
                }
                catch (System.FormatException)
                {
                    // pass
                }
                catch (SecurityException)
                {
                    // pass
                }
            }
            return null;
        }
    }
}
