/*
 * Checks credentials against the Login table and issues signed Tickets, while enforcing a licensed
 * active-user limit from which the AdminID member is exempt. The login lookup and the active-user
 * count travel in one batch. The count is kept in a field, where int.MinValue means "unknown" and
 * triggers a lazy reload. DelegatedAuthenticator skips the password check and reports a different
 * failure message. WindowsIntegratedAuthenticator also takes the username from the current thread
 * principal.
 */
using System;
using System.Data;
using ElviRa.Data;
using ElviRa.Licensing;
using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.Security
{
    public class RelationalAuthenticator : IAuthenticator
    {
        private struct LoginInfo
        {
            public int? ID;
            public byte[] PasswordHash;
            public int ActiveUserCount;
        }

        protected readonly ILocatorFor<IDataStore> DataStoreLocator;
        private readonly string _identity;
        private readonly byte[] _signingkey;
        private readonly TimeSpan _ticketlifespan;
        /// <summary>
        /// A negative value means the count is unknown, and ActiveCount reloads it.
        /// </summary>
        private int _lastknownactivecount;
        private readonly int AdminID = 20;

        public RelationalAuthenticator(ILocatorFor<IDataStore> dataStoreLocator, string identity, byte[] signingkey,
            TimeSpan ticketlifespan)
        {
            DataStoreLocator = dataStoreLocator;
            _identity = identity;
            _signingkey = signingkey;
            _ticketlifespan = ticketlifespan;
            _lastknownactivecount = int.MinValue;
        }

        public string Identity => _identity;

        /// <summary>
        /// Only enabled logins match. With no match, "as int?" leaves ID null, which
        /// AttemptAuthentication reports as an invalid login.
        /// </summary>
        private LoginInfo GetLoginInfo(string username)
        {
            var batch = new Batch();
            var paramusername = batch.InputParameter("username", DbType.StringFixedLength, username);
            var intPasswordHash = batch.OutputParameter("passwordhash", DbType.Binary);
            var intMemberID = batch.OutputParameter("memberid", DbType.Int32);
            // The count query joins the same batch, so one round trip returns both the login and
            // the current licensed-user count.
            var intActiveUserCount = EnlistActiveCount(batch);

            var select = new SimpleSelectStatement();
            var fromLogin = select.From("Login", "L");
            select.Assign(intPasswordHash, fromLogin["PasswordHash"]);
            select.Assign(intMemberID, fromLogin["ID"]);
            fromLogin.OnFieldEqual("Username", paramusername);
            fromLogin.OnFieldEqual("IsLoginDisabled", Expression.Zero());
            batch.Statements.Add(select);
            DataStoreLocator.Resolve().Execute(batch);
            return new LoginInfo
            {
                ID = intMemberID.Value as int?,
                PasswordHash = intPasswordHash.Value as byte[],
                ActiveUserCount = (int) intActiveUserCount.Value
            };
        }

        /// <summary>
        /// Check to see of the specified user+password authenticates.
        /// </summary>
        /// <returns>The member ID of the account that authenticated.</returns>
        private int AttemptAuthentication(string username, string password)
        {
            var info = GetLoginInfo(username);
            // The cached count is refreshed on every attempt, including failed ones, before the
            // checks run.
            UpdateActiveCount(info.ActiveUserCount);
            if (!info.ID.HasValue)
            {
                throw new SecurityException("Violation'Authentication'InvalidLogin");
            }
            if (!PasswordMatches(password, info.PasswordHash))
            {
                throw new SecurityException("Violation'Authentication'WrongPassword");
            }
            return info.ID.Value;
        }

        /// <summary>
        /// A missing stored hash fails for a non-null password. Otherwise the stored bytes are
        /// parsed and the password is rehashed with their salt.
        /// </summary>
        protected virtual bool PasswordMatches(string password, byte[] storedhash)
        {
            if (password != null && storedhash == null)
            {
                return false;
            }
            var pwdhash = new PasswordHash(storedhash);
            return  pwdhash.Matches(password);
        }

        public int ActiveCount
        {
            get
            {
                // Reloads only when unknown. A failure is swallowed, and the getter then returns
                // 0, so the licence checks pass.
                if (_lastknownactivecount < 0)
                {
                    try
                    {
                        var batch = new Batch();
                        var totallicensedusers = EnlistActiveCount(batch);
                        DataStoreLocator.Resolve().Execute(batch);
                        UpdateActiveCount((int) totallicensedusers.Value);
                    }
                    catch (Exception)
                    {
                    }    
                }
                return _lastknownactivecount >= 0 ? _lastknownactivecount : 0;
            }
        }

        /// <summary>
        /// Counts Member_Now rows with UsesLicense set into an output parameter. The statement
        /// takes its place in the batch when it is added.
        /// </summary>
        protected Variable EnlistActiveCount(Batch batch)
        {
            var selectActiveUsers = new SimpleSelectStatement();
            batch.Statements.Add(selectActiveUsers);
            var fromMemberN = selectActiveUsers.From("Member_Now", "MN");
            fromMemberN.OnFieldEqual("UsesLicense", true);
            var totallicensedusers = batch.OutputParameter("activecount", DbType.Int32);
            selectActiveUsers.Assign(totallicensedusers, Expression.Count());
            return totallicensedusers;
        }

        protected void UpdateActiveCount(int count)
        {
            _lastknownactivecount = count;
        }

        protected virtual string EffectiveUsername(string principal)
        {
            return (string) new DB.Str(principal);
        }

        protected virtual string FailedToAuthenticateMessage => "Violation'Authentication'InvalidLogin";


        /// <summary>
        /// Every SecurityException from the lookup or password check is replaced by one message, so
        /// callers cannot tell an unknown user from a wrong password. For example, with a maximum
        /// of 10 and a count of 11, any member except AdminID gets
        /// LicensingUserLimitExceededException.
        /// </summary>
        public Ticket Authenticate(string principal, object secret)
        {
            string username;
            int id;
            
            try
            {
                username = EffectiveUsername(principal);
                id = AttemptAuthentication(username, (string) new DB.Str(secret));
            }
            catch (SecurityException)
            {
                throw new SecurityException(FailedToAuthenticateMessage);
            }

            if (ActiveCount > LicensingSettings.Current.MaxAllowedActiveUsers && id != AdminID)
            {
                throw new LicensingUserLimitExceededException();
            }

            return new Ticket(_identity, id, username, _ticketlifespan, _signingkey);
        }

        public bool IsValid(Ticket ticket)
        {
            // Uses the cached count, so a change in licensed users is seen only after
            // InvalidateActiveUserCount or the next Authenticate.
            return ticket != null && ticket.Verify(_identity, _signingkey) &&
                   (ActiveCount <= LicensingSettings.Current.MaxAllowedActiveUsers ||
                    ticket.MemberID == AdminID);
        }

        public void Validate(Ticket ticket)
        {
            if (!IsValid(ticket))
            {
                throw new SecurityException("Violation'Authentication'InvalidTicket");
            }
        }

        public void InvalidateActiveUserCount()
        {
            // Marks the count unknown, so the next ActiveCount read queries it again.
            _lastknownactivecount = int.MinValue;
        }
    }

    /// <summary>
    /// Still requires an enabled Login row for the username but accepts any secret, and reports
    /// failures as Forbidden.
    /// </summary>
    public class DelegatedAuthenticator : RelationalAuthenticator
    {
        public DelegatedAuthenticator(ILocatorFor<IDataStore> dataStoreLocator, string identity, byte[] signingkey, TimeSpan ticketlifespan) : base(dataStoreLocator, identity, signingkey, ticketlifespan) { }

        protected override string FailedToAuthenticateMessage => "Violation'Authentication'Forbidden";

        protected override bool PasswordMatches(string password, byte[] storedhash)
        {
            //Because use of this type of authentication implied credentials have already been verified.
            return true;
        }
    }

    public class WindowsIntegratedAuthenticator : DelegatedAuthenticator
    {
        public WindowsIntegratedAuthenticator(ILocatorFor<IDataStore> dataStoreLocator, string identity, byte[] signingkey, TimeSpan ticketlifespan) : base(dataStoreLocator, identity, signingkey, ticketlifespan) { }

        /// <summary>
        /// Ignores the supplied principal. An unauthenticated thread identity throws a
        /// SecurityException, which Authenticate turns into the Forbidden message.
        /// </summary>
        protected override string EffectiveUsername(string principal)
        {
            var identity = System.Threading.Thread.CurrentPrincipal.Identity;
            if (!identity.IsAuthenticated)
            {
                throw new SecurityException("Violation'Authentication'MissingCredentials");
            }
            return identity.Name;
        }
    }
}
