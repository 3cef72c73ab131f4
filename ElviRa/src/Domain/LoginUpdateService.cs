/*
 * Writes password-reset changes to the Login table, each as a single UpdateStatement in its own
 * batch executed under a lock on the data store.
 */
using ElviRa.Relational;
using ElviRa.Security;

namespace ElviRa.Domain
{
    public class LoginUpdateService : ILoginUpdateService
    {
        private readonly ElviRa.Data.IDataStore _dataStore;
        private const string ResetKeyHashColumn = "ResetKeyHash";

        public LoginUpdateService(ElviRa.Data.IDataStore dataStore)
        {
            _dataStore = dataStore;
        }

        /// <summary>
        /// Stores the hash of a newly issued reset ticket for the login with this ID and overwrites
        /// any earlier one, so only the most recent ticket can match in ValidKey.
        /// </summary>
        public void SetResetKeyHash(byte[] hash, int memberId)
        {
            var update = new UpdateStatement("Login");
            update.Update(ResetKeyHashColumn, hash);
            update.WhereFieldEqual("ID", memberId);
            var batch = new Batch();
            batch.Statements.Add(update);
            lock (_dataStore)
            {
                _dataStore.Execute(batch);
            }
        }

        public void SetPassword(string password, int memberId)
        {
            // Hashes the new password before storage, so the plain text never reaches the update
            // statement.
            var hashedPassword = new PasswordHash(password);
            var update = new UpdateStatement("Login");
            // Update password
            update.Update("PasswordHash", hashedPassword.Hash);
            // Clear the reset key
            update.Update(ResetKeyHashColumn, DB.Null);
            // Both columns change in one statement, so the new password and the cleared reset hash
            // are written together. With the hash cleared, the ticket just used has no stored hash
            // left to match.
            update.WhereFieldEqual("ID", memberId);
            var batch = new Batch();
            batch.Statements.Add(update);
            lock (_dataStore)
            {
                _dataStore.Execute(batch);
            }
        }
    }
}
