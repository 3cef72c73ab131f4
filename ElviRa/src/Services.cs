using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.AssetRepository;
using ElviRa.Data;
using ElviRa.Eventing;
using ElviRa.MemberServices;
using ElviRa.Meta;
using ElviRa.Security;
using ElviRa.SystemConfig;
using ElviRa.Utility;

namespace ElviRa
{
    /// <summary>
    /// Facade over the data store: every public read, save, import, operation and config change
    /// first requires a logged-in member, and security-sensitive calls also check privileges or
    /// scope rights.
    /// </summary>
    public class Services : IServices, IAssetSaver, IServicesOperationExecutor, IRetrieveData, ISecurityProvider, IDataImporter, IModifySystemConfig, IQuerySecurityRole, IRetrieveLoggedIn
    {
        private readonly IMetaModel _meta;
        private readonly IDataStore _data;
        private readonly IAuthenticator _authenticator;
        private readonly IEventQueue _eventQueue;
        private readonly SystemConfigLoader _systemConfigLoader;
        private Oid _loggedinmemberoid;
        private ServicesServices _servicesServices;
        private IPermissionStore _security;

        /// <summary>
        /// The permission store is built on first use, so constructing Services does not touch the
        /// security model.
        /// </summary>
        private IPermissionStore Security => _security ?? (_security = new Domain.SecurityModel(_meta, _data));

        public Services(IMetaModel meta, IDataStore data, IAuthenticator authenticator, IEventQueue eventQueue, SystemConfigLoader systemConfigLoader)
        {
            _meta = meta;
            _data = data;
            _authenticator = authenticator;
            _eventQueue = eventQueue;
            _systemConfigLoader = systemConfigLoader;
        }

        public void LogIn(Ticket ticket)
        {
            // Validation runs before any state changes, so a rejected ticket leaves the previous
            // login, or none, in place.
            _authenticator.Validate(ticket);
            _loggedinmemberoid = new Oid(_meta.GetAssetType("Member"), ticket.MemberID);
            // The per-member worker is rebuilt on each login, so later saves and queries act as
            // the newly logged-in member.
            _servicesServices = new ServicesServices(_meta, _data, _eventQueue, _loggedinmemberoid);
        }

        public void Logout()
        {
            // Clearing both fields makes every later call that checks login throw until LogIn is
            // called again.
            _loggedinmemberoid = null;
            _servicesServices = null;
        }

        public Oid LoggedIn => _loggedinmemberoid;

        /// <summary>
        /// This does not check login; after Logout it fails on the cleared worker rather than with
        /// a security exception.
        /// </summary>
        public TimeboxStateList TimeboxStateList => _servicesServices.TimeboxStateList;

        public void CheckPrivilege(string privilege)
        {
            CheckLoggedIn();
            CheckPrivileges(privilege);
        }

        protected virtual void CheckLoggedIn()
        {
            if (_loggedinmemberoid == null)
            {
                throw new SecurityException("Violation'Security'NotLoggedIn");
            }
        }

        /// <summary>
        /// Every named privilege must be held; one missing privilege fails the whole check.
        /// </summary>
        private void CheckPrivileges(params string[] privileges)
        {
            // all privileges are resolvable: resolve and check privilege selection at the same time
            if (!Security.GetPrivileges(LoggedIn).HasAll(privileges))
            {
                throw new SecurityException("Violation'Security'InsufficientPrivileges");
            }
        }

        /// <summary>
        /// Rights are the member's effective rights within the given scope, and all names must be
        /// present.
        /// </summary>
        private void CheckRights(Oid scopeid, params string[] rightnames)
        {
            if (!Security.GetEffectiveRights(LoggedIn, scopeid).HasAll(rightnames))
            {
                throw new SecurityException("Violation'Security'InsufficientRights");
            }
        }
        
        /// <summary>
        /// Throws when nobody is logged in, so HasPrivilege reports "not logged in" as an exception
        /// rather than as false.
        /// </summary>
        public PermissionSelection CurrentPrivileges
        {
            get
            {
                CheckLoggedIn();
                return Security.GetPrivileges(LoggedIn);
            }
        }

        public bool HasPrivilege(string privilege)
        {
            return CurrentPrivileges.Has(privilege);
        }

        /// <summary>
        /// Like TimeboxStateList, this reads from the per-member worker with no login check.
        /// </summary>
        public int LastAudit => _servicesServices.LastAudit;

        public IMetaModel Meta => _meta;

        public PermissionSelection GetEffectiveRights(Oid scopeid)
        {
            // A null Oid and the Null Oid are both rejected before the login check.
            if (scopeid == null || scopeid.IsNull)
            {
                throw new ArgumentNullException("scopeid");
            }
            CheckLoggedIn();
            return Security.GetEffectiveRights(LoggedIn, scopeid);
        }

        public Dictionary<Oid, PermissionSelection> GetEffectiveRights(IEnumerable<Oid> scopeOids)
        {
            // Any Null Oid in the list rejects the whole call. The list may be enumerated twice,
            // here and again by the permission store.
            if (scopeOids == null || scopeOids.Any(oid => oid.IsNull))
            {
                throw new ArgumentNullException("scopeid");
            }
            CheckLoggedIn();
            return Security.GetEffectiveRights(LoggedIn, scopeOids);
        }

        public bool HasRight(string right, Oid scopeOid)
        {
            return GetEffectiveRights(scopeOid).Has(right);
        }

        public bool HasRight(string right, string scopeOidToken)
        {
            return HasRight(right, Oid.FromToken(scopeOidToken, _meta));
        }

        public Dictionary<Oid,bool> HasRight(string right, IEnumerable<Oid> scopeOids)
        {
            // Returns one entry per distinct scope, as keyed by the effective-rights dictionary.
            return GetEffectiveRights(scopeOids).ToDictionary(pair => pair.Key, pair => pair.Value.Has(right));
        }
        
        public Role GetEffectiveRole(Oid userid, Oid scopeid)
        {
            if (userid == null || userid.IsNull)
            {
                throw new ArgumentNullException("userid");
            }
            if (scopeid == null || scopeid.IsNull)
            {
                throw new ArgumentNullException("scopeid");
            }
            CheckLoggedIn();
            // The caller needs ViewScope on the scope to read anyone's role there, including their
            // own.
            CheckRights(scopeid, "ViewScope");
            return Security.GetEffectiveRole(userid,scopeid);
        }

        public IRole GetEffectiveRole(string memberOidToken, string scopeOidToken)
        {
            // Tokens are resolved before the null checks, so a bad token fails in parsing, not
            // with ArgumentNullException.
            var userId = Oid.FromToken(memberOidToken, _meta);
            var scopeId = Oid.FromToken(scopeOidToken, _meta);

            var role = GetEffectiveRole(userId, scopeId);

            return role;
        }

        public Role GetRole(Oid userid, Oid scopeid)
        {
            if (userid == null || userid.IsNull)
            {
                throw new ArgumentNullException("userid");
            }
            if (scopeid == null || scopeid.IsNull)
            {
                throw new ArgumentNullException("scopeid");
            }
            CheckLoggedIn();
            CheckRights(scopeid, "ViewScope");
            return Security.GetRole(userid,scopeid); 
        }
        
        public void SetRole(Oid userid, Oid scopeid, Role role)
        {
            if (userid == null || userid.IsNull)
            {
                throw new ArgumentNullException("userid");
            }
            if (scopeid == null || scopeid.IsNull)
            {
                throw new ArgumentNullException("scopeid");
            }
            if (role == null || role.RoleID == null)
            {
                throw new ArgumentNullException("roleid");
            }
            CheckLoggedIn();
            // Changing a role needs both ViewScope and ManageSecurity on the target scope.
            CheckRights(scopeid, "ViewScope", "ManageSecurity");
            // Members may not change their own role, even with ManageSecurity. This check runs
            // after the rights check.
            if (LoggedIn == userid)
            {
                throw new SecurityException("Violation'Security'CannotChangeOwnRole");
            }
            Security.SetRole(userid,scopeid,role);
        }

        public QueryResult Retrieve(IQuery2 query)
        {
            return Retrieve(query, StandardAssetCreator.Singleton);
        }

        public QueryResult Retrieve(IQuery2 query, IAssetCreator assetCreator)
        {
            CheckLoggedIn();
            return _servicesServices.Retrieve(query, assetCreator);
        }

        public Oid Save(Asset asset)
        {
            // A null change comment is passed through to the worker.
            return Save(asset, null);
        }

        public Oid Save(Asset asset, string changecomment)
        {
            CheckLoggedIn();
            return _servicesServices.Save(asset, changecomment);
        }

        public Oid Save(Asset asset, SaveReason reason, string changecomment)
        {
            CheckLoggedIn();
            return _servicesServices.Save(asset, reason, changecomment);
        }

        Oid[] IDataImporter.Import(AssetList list, SaveReason reason, string comment)
        {
            CheckLoggedIn();
            // The worker is cast to the explicit importer interface because Import is implemented
            // explicitly.
            return((IDataImporter)_servicesServices).Import(list, reason, comment);
        }

        /// <summary>
        /// Executes an operation on an asset or a list of assets that is provided in the 'oid' paramater with, optional, Changecomment for the audit history.  
        /// </summary>
        /// <param name="operationDefinition">Operation defintion, example: _metaModel.GetOperation("Workitem.AffectedByDefect.Unlink")</param>
        /// <param name="oid">An identifier for the Asset or Assets the operation will act upon. The Oids can be in a CSV list.</param>
        /// <param name="args">Default value is null for system processes. Use the Args dictionary for connected apps that require user context when an operation executes. The dictionary consist of an "actions” key, which is a list of dictionary items (IDictionary), and are processed sequentially. Each item is an Action that consists of the following four (4) items: #1 Name - The name of the operation performed , #2 Value - The value assigned for the changes to execute , #3 Comment - Enter text that describes the change, #4 ContextMember - The Member token of the member in context of who is making the changes. e.g. 'Member:20. 
        /// Example: var actionsList = new List<IDictionary<string, string>>
        ///            {
        ///                new Dictionary<string, string>
        ///                {
        ///                    {"Name", "ScheduleScopeFor"},        //Operatoin name
        ///                    {"Value", "Scope: 1234"},            //Value for the operatoin, e.g. projectoid  
        ///                    {"Comment", "Integration Comment"},  //Reason for the change
        ///                    { "ContextMember", "Member:20"       //(Optional) User oid making the change, e.g. "Member:20"
        ///                }
        ///            };   
        /// </param>
        /// <param name="changeComment">Description of the reason for the change.</param>
        /// <returns>Returns the result from the executed operation. Normally NULL if successful, returns list of generated Oids if operation creates new Assets.</returns>
        public object Execute(IOperation operationDefinition, Oid oid, IDictionary args = null, string changeComment = null)
        {
            CheckLoggedIn();
            return _servicesServices.Execute(operationDefinition, oid, args, changeComment);
        }

        public Asset GetNewAsset(IAssetType assetType, Oid context)
        {
            CheckLoggedIn();
            return _servicesServices.GetNewAsset(assetType, context);
        }

        public Asset GetNewAssetFromContextList(IAssetType assetType, OidCollection context)
        {
            CheckLoggedIn();
            return _servicesServices.GetNewAssetFromContextList(assetType, context);
        }

        public Asset GetDuplicateAsset(IAssetType assetType, Oid oid)
        {
            CheckLoggedIn();
            return _servicesServices.GetDuplicateAsset(assetType, oid);
        }

        public IBatchSave SaveBatch(SaveReason reason = SaveReason.SaveAsset, string changecomment = null)
        {
            CheckLoggedIn();
            return _servicesServices.SaveBatch(reason, changecomment);
        }
        
        #region SystemConfig
        public void SetSystemConfigValue(string name, string value)
        {
            CheckLoggedIn();
            // Config values need the ManageConfig privilege, not scope rights.
            CheckPrivileges("ManageConfig");
            _systemConfigLoader.SetValue(name, value, this._data);
        }
        #endregion

        /// <summary>
        /// The byte underlying type keeps values in the range 0 to 255. Appending new members keeps
        /// the numbers of existing ones.
        /// </summary>
        public enum SaveReason : byte
        {
            SaveAsset, DeleteAsset, BreakdownWorkitem, SplitPrimaryWorkitem, SplitEpic, CopyAsset, CopyWorkitem, DeepCopyWorkitem, ImportAsset, ExecuteOperation, CopyIssue, CopyRequest, Undelete, Activity, CopyRegressionTest
        }

        // This is a temporary method to allow for the retrieval of the logged in user, the method will 
        // live on until other implementations no longer depend on this versions services.
        public string CurrentlyLoggedIn()
        {
            // Throws a NullReferenceException when nobody is logged in, because there is no login
            // check.
            return this.LoggedIn.Token;
        }

        public interface IBatchSave
        {
            IBatchUpdate SaveAsset(Asset asset);
            void Execute();
            IBatch Batch { get; }
        }
    }

}
