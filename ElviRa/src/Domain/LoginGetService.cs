/*
 * Reads login records for the password-reset flow by building relational batches and running them
 * on a shared data store. Each query method creates a Batch, registers output parameters (through
 * Login.SetupForBatch or Batch.OutputParameter), adds a SimpleSelectStatement that assigns columns
 * into those parameters, executes the batch under a lock on the store, then reads the parameter
 * values. Every query keeps only logins whose IsLoginDisabled is zero. Login wraps the parameters
 * so callers read typed values after execution, and PasswordReset carries an email and key pair
 * back to callers.
 */
using System;
using ElviRa.Relational;

namespace ElviRa.Domain
{
    public class LoginGetService : ILoginGetService
    {
        private readonly ElviRa.Data.IDataStore _dataStore;
        private const string ResetKeyHashColumn = "ResetKeyHash";

        public LoginGetService(ElviRa.Data.IDataStore dataStore)
        {
            _dataStore = dataStore;
        }

        /// <summary>
        /// Finds the enabled login whose username, or whose linked email string, equals the input,
        /// and returns its id, username and email through the Login output parameters. The query
        /// does not limit how many rows match, so the reset flow calls GetNumberOfLogins first and
        /// requires exactly one.
        /// </summary>
        public Login GetUserInfoForReset(string usernameOrEmail)
        {
            var batch = new Batch();
            var loginInfo = new Login();
            // Parameters must be registered on this batch before the select below assigns into
            // them, and they are read only after Execute runs.
            loginInfo.SetupForBatch(batch);

            const string login = "Login";
            const string member = "Member_Now";
            const string isLoginDisabled = "IsLoginDisabled";

            var select = new SimpleSelectStatement();
            var from = select.From(login);
            select.Assign(loginInfo.username_variable, from["Username"]);
            select.Assign(loginInfo.memberId_variable, from["ID"]);
            from.OnFieldEqual(isLoginDisabled, Expression.Zero());
            // Joins the member on matching ID, then the String table on its ID and the member's
            // Email field; that string's Value is the email address compared in the Where clause.
            var memberJoin = from.Join(member);
            memberJoin.OnFieldsEqual("ID", "ID");
            var emailJoin = memberJoin.Join("String");
            select.Assign(loginInfo.email_variable, emailJoin["Value"]);
            emailJoin.OnFieldsEqual("ID", "Email");

            // One input serves both forms: a row matches if either its username or its email
            // string equals the text given.
            select.Where(from["Username"].EqualTo(usernameOrEmail).Or(emailJoin["Value"].EqualTo(usernameOrEmail)));
            batch.Statements.Add(select);
            // Locking the store instance serializes Execute calls made through this service with
            // any other code that locks the same object.
            lock (_dataStore)
            {
                _dataStore.Execute(batch);
            }
            return loginInfo;
        }

        /// <summary>
        /// Counts enabled logins matched by the same joins and username-or-email rule as
        /// GetUserInfoForReset. For an input equal to one login's username and another login's
        /// email, the count is 2.
        /// </summary>
        public int GetNumberOfLogins(string usernameOrEmail)
        {
            var batch = new Batch();
            const string login = "Login";
            const string member = "Member_Now";

            var select = new SimpleSelectStatement();
            batch.Statements.Add(select);
            var from = select.From(login);
            from.OnFieldEqual("IsLoginDisabled", Expression.Zero());
            var memberJoin = from.Join(member);
            memberJoin.OnFieldsEqual("ID", "ID");
            var emailJoin = memberJoin.Join("String");
            emailJoin.OnFieldsEqual("ID", "Email");

            select.Where(from["Username"].EqualTo(usernameOrEmail).Or(emailJoin["Value"].EqualTo(usernameOrEmail)));
            batch.Statements.Add(select);
            const string activeCount = "activecount";
            var loginCount = batch.OutputParameter(activeCount, System.Data.DbType.Int32);
            // Count is assigned into the output parameter instead of columns, so the batch yields
            // a single number.
            select.Assign(loginCount, Expression.Count());
            lock (_dataStore)
            {
                _dataStore.Execute(batch);
            }
            // The cast expects the store to have filled the Int32 parameter with a boxed int.
            return (int) loginCount.Value;
        }

        /// <summary>
        /// Loads the id and username of an enabled login by ID. The email parameter is registered
        /// but is not assigned by this query.
        /// </summary>
        public Login GetUserById(int userId)
        {
            var batch = new Batch();
            var loginInfo = new Login();
            loginInfo.SetupForBatch(batch);

            const string login = "Login";
            const string isLoginDisabled = "IsLoginDisabled";

            var select = new SimpleSelectStatement();
            var from = select.From(login);
            select.Assign(loginInfo.memberId_variable, from["ID"]);
            select.Assign(loginInfo.username_variable, from["Username"]);
            from.OnFieldEqual("ID", userId);
            from.OnFieldEqual(isLoginDisabled, Expression.Zero());
            batch.Statements.Add(select);
            lock (_dataStore)
            {
                _dataStore.Execute(batch);
            }
            return loginInfo;
        }

        /// <summary>
        /// Returns the stored reset-key hash of the enabled login with this ID, as written by
        /// LoginUpdateService.SetResetKeyHash.
        /// </summary>
        public byte[] GetResetKeyHash(int userId)
        {
            var batch = new Batch();
            var select = new SimpleSelectStatement();
            var hashVar = batch.OutputParameter(ResetKeyHashColumn, System.Data.DbType.Binary);
            const string login = "Login";
            const string isLoginDisabled = "IsLoginDisabled";

            var from = select.From(login);
            select.Assign(hashVar, from[ResetKeyHashColumn]);
            from.OnFieldEqual("ID", userId);
            from.OnFieldEqual(isLoginDisabled, Expression.Zero());
            batch.Statements.Add(select);
            lock (_dataStore)
            {
                _dataStore.Execute(batch);
            }
            // The as cast turns any value that is not a byte array into null, which
            // PasswordResetService.ValidKey treats as no pending reset.
            return hashVar.Value as Byte[];
        }
    }

    /// <summary>
    /// Holds the three output parameters a query fills. SetupForBatch must run on the batch before
    /// the query is built, and the properties are meaningful only after that batch has executed.
    /// </summary>
    public class Login
    {
        public Relational.Variable memberId_variable;
        public Relational.Variable username_variable;
        public Relational.Variable email_variable;

        public int? MemberId
        {
            get
            {
                // A DB.Null member id becomes null, so callers can test HasValue instead of
                // failing on the Int32 cast.
                if (memberId_variable.Value == DB.Null) return null;
                return ((Int32)memberId_variable.Value);
            }
        }
        public string Username
        {
            get
            {
                return username_variable.Value.ToString();
            }
        }
        public string Email
        {
            get
            {
                return email_variable.Value.ToString();
            }
        }

        /// <summary>
        /// Registers the memberid, username and email output parameters on the given batch and
        /// keeps them, so a select can assign into them and the properties can read them
        /// afterwards.
        /// </summary>
        public void SetupForBatch(Relational.Batch batch)
        {
            memberId_variable = batch.OutputParameter("memberid", System.Data.DbType.Int32);
            username_variable = batch.OutputParameter("username", System.Data.DbType.String);
            email_variable = batch.OutputParameter("email", System.Data.DbType.String);
        }
    }

    /// <summary>
    /// Immutable result of a reset request: the account's email and the plain ticket string to
    /// deliver. Only the hash of that string is stored.
    /// </summary>
    public class PasswordReset
    {
        public PasswordReset(string email, string key)
        {
            Key = key;
            Email = email;
        }

        public string Email { get; private set; }
        public string Key { get; private set; }
    }
}
