/*
 * Builds a support report as a set of independent dictionaries, each computed fresh whenever its
 * property is read. The sections cover instance time, client request, environment, database, IIS
 * server variables, frameworks, licensing, configuration, custom columns, current user, asset
 * counts, ideas, analytics and SMTP. All services arrive through the constructor, nothing is
 * cached between reads, and no property depends on another being read first. Several sections
 * catch failures and put an error message or an empty table in place of data.
 */
using System;
using System.Collections;
using ElviRa.Data;
using ElviRa.Licensing;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Util;
using System.Diagnostics;

namespace ElviRa.Web.Models
{
    public class SupportReportViewModel {
        private readonly IHttpRequest _request;
        private readonly IEnvironment _environment;
        private readonly IDataStore _dataStore;
        private readonly IMetaPublisher _metaPublisher;
        /// <summary>
        /// This field and _trackingInfo share one interface type. This one supplies the overall
        /// EffortTrackingSetting, while _trackingInfo supplies the per-type tracking levels in
        /// ConfigInfo.
        /// </summary>
        private readonly IEffortTrackingSettingManager _effort;
        private readonly IColumnManager _columnManager;
        private readonly ISecurity _security;
        private readonly ElviRa.Security.IAuthenticator _authenticator;
        private readonly ElviRa.Meta.IMetaModel _meta;
        private readonly IDataRetriever _retriever;
        private readonly SystemConfiguration _systemConfig;
        private readonly IEffortTrackingSettingManager _trackingInfo;
        private readonly ElviRa.Domain.Ideas.IdeasConfig _ideasConfig;
        private readonly DomainServices.AnalyticsConfiguration _analyticsConfig;
        private readonly SmtpConfiguration _smtpConfig;

        public SupportReportViewModel(IHttpRequest request, IEnvironment environment, IDataStore dataStore, IMetaPublisher metaPublisher,
                                      IEffortTrackingSettingManager effort, IColumnManager columnManager, ISecurity security,
                                      ElviRa.Security.IAuthenticator authenticator, ElviRa.Meta.IMetaModel meta, IDataRetriever retriever,
                                      SystemConfiguration systemConfig, IEffortTrackingSettingManager trackingInfo, ElviRa.Domain.Ideas.IdeasConfig ideasConfig,
                                      DomainServices.AnalyticsConfiguration analyticsConfig, SmtpConfiguration smtpConfig) {
            _request = request;
            _retriever = retriever;
            _meta = meta;
            _authenticator = authenticator;
            _security = security;
            _columnManager = columnManager;
            _effort = effort;           
            _metaPublisher = metaPublisher;
            _environment = environment;
            _dataStore = dataStore;
            _systemConfig = systemConfig;
            _trackingInfo = trackingInfo;
            _ideasConfig = ideasConfig;
            _analyticsConfig = analyticsConfig;
            _smtpConfig = smtpConfig;
        }

        public IDictionary ReportInfo {
            get {
                var serverUtc = DateTime.UtcNow;
                var tzPreference = _systemConfig.TimeZoneSelection;
                var serverTimeZone = _meta.CurrentTimeZone;
                // The current UTC time is converted into the meta model's time zone. That zone can
                // differ from the server's local zone, which AddServerTimezone reports separately.
                var serverTime = TimeZoneInfo.ConvertTimeFromUtc(serverUtc, serverTimeZone);
                return new Hashtable {
                    {"InstanceDate", serverTime},
                    {"TimeZoneSelection", tzPreference},
                    {"InstanceTimeZoneID", serverTimeZone.Id},
                    {"InstanceTimeZoneName", serverTimeZone.DisplayName},
                    {"UTCDate", serverUtc.ToIso8601()}
                };
            }
        }

        /// <summary>
        /// These are the IIS server variable names copied into ClientInfo. ALL_RAW is the raw
        /// request header block.
        /// </summary>
        private readonly string[] _clientvars =
            new[]
            {
                "ALL_RAW",
                "REMOTE_ADDR",
                "REMOTE_HOST",
                "REMOTE_PORT",
                "URL",
            };
        public IDictionary ClientInfo {
            get {
                var result = new Hashtable();
                foreach(var variable in _clientvars) {
                    // The names in _clientvars are distinct, so Hashtable.Add, which throws on a
                    // duplicate key, cannot fail here.
                    result.Add(variable, _request.ServerVariables[variable]);
                }

                return result;
            }
        }

        public bool IsHosted {
            get { return _environment.IsHosted; }
        }

        public bool IsLoggedIn {
            get { return _security.IsLoggedIn; }
        }

        public IDictionary EnvironmentInfo {
            get {
                var retVal = new Hashtable {
                    {"Application", _environment.Version},
                    {"OS", Environment.OSVersion},
                    {"Framework", Environment.Version},
                    {"MachineName", Environment.MachineName},
                    {"ProcessorCount", Environment.ProcessorCount},
                    {"UserName", Environment.UserName},
                    {"WorkingSet", Environment.WorkingSet},
                    {"IntPtr.Size", IntPtr.Size},
                    {"Wow64", CurrentProcess.IsWow64},
                };
                // These two helpers add keys after the initializer. Their key names must not
                // collide with the initializer's keys, or Add throws.
                AddUserDomainName(retVal);
                AddServerTimezone(retVal);
                return retVal;
            }
        }

        /// <summary>
        /// Reading UserDomainName can throw InvalidOperationException. In that case the exception
        /// message is recorded as the value so the rest of EnvironmentInfo still builds.
        /// </summary>
        private static void AddUserDomainName(Hashtable h) {
            string userDomainName;
            try {
                userDomainName = Environment.UserDomainName;
            } catch (InvalidOperationException e) {
                userDomainName = e.Message;
            }
            h.Add("UserDomainName", userDomainName);
        }

        /// <summary>
        /// Records the server machine's local zone and clock, as opposed to the meta model zone
        /// used in ReportInfo.
        /// </summary>
        private static void AddServerTimezone(IDictionary dic) {
            dic.Add("Server Timezone ID", TimeZoneInfo.Local.Id);
            dic.Add("Server Timezone Name", TimeZoneInfo.Local.DisplayName);
            dic.Add("Server Time", DateTime.Now);
        }

        public IDictionary SQLServerInfo {
            get {
                try {
                    // The bare catch also covers an InvalidCastException if the result is not an
                    // IDictionary; any failure yields an empty table.
                    return (IDictionary) _dataStore.GetServerInfo();
                } catch {
                    // Not critically important, don't need to echo the error in the report
                    return new Hashtable();
                }
            }
        }

        /// <summary>
        /// Each variable is guarded separately, so one variable that throws is reported with its
        /// exception message instead of aborting the whole IIS table.
        /// </summary>
        private string SafeServerVariable(string key) {
            try {
                return _request.ServerVariables[key];
            } catch (Exception e) {
                return e.Message;
            }
        }

        public IDictionary IISInfo {
            get {
                var retVal = new Hashtable();
                // Every key the request exposes is copied, so the table's size depends on the
                // server.
                foreach(string key in _request.ServerVariables.AllKeys) {
                    retVal.Add(key, SafeServerVariable(key));
                }
                return retVal;
            }
        }

        public IDictionary InstalledNetFrameworks {
            get {
                return new Hashtable() {
                    { "32_bit", System.Runtime.Framework.Installed32},
                    { "64_bit", System.Runtime.Framework.Installed64},
                };
            }
        }

        /// <summary>
        /// Six keys are always present. Three more are added only when they apply: an expiration
        /// date for expiring licenses, a user cap for licenses with limited active users, and an
        /// exception message when licensing recorded one.
        /// </summary>
        public IDictionary LicensingInfo {
            get {
                var retVal = new Hashtable {
                    {"Product", LicensingSettings.Edition},
                    {"ProductDisplayName", LicensingSettings.Current.EditionId},
                    {"ActiveCount", _authenticator.ActiveCount},
                    {"LicensedTo", LicensingSettings.Current.LicensedTo},
                    {"IsTrialLicense", LicensingSettings.Current.IsTrial},
                    {"ValidLicense", LicensingSettings.Current.HasLicense}
                };
                if(LicensingSettings.Current.IsExpiringLicense) {
                    retVal.Add("LicenseExpiresOn", LicensingSettings.Current.LicenseExpirationDate.ToIso8601());
                }
                if(!LicensingSettings.Current.IsUnlimitedActiveUsers) {
                    retVal.Add("MaxActiveUsers", LicensingSettings.Current.MaxAllowedActiveUsers);
                }
                if(LicensingSettings.Current.LicenseException != null) {
                    retVal.Add("LicenseException", LicensingSettings.Current.LicenseException.Message);
                }
                return retVal;
            }
        }

        public IDictionary ConfigInfo {
            get {
                var dict = new Hashtable() {
                    {"AllowPasswordReset", _systemConfig.AllowSelfServicePasswordReset},
                    {"HideSystemInfo", _systemConfig.HideSystemInfo},
                    {"Hosted", _environment.IsHosted},
                    {"EffortTracking", _effort.EffortTrackingSetting},
                    {"MetaLastPublished", _metaPublisher.LastPublished.HasValue ? _metaPublisher.LastPublished.Value.ToIso8601() : null},
                    {"StoryTracking", _trackingInfo.GetTrackingLevel("Story")},
                    {"DefectTracking", _trackingInfo.GetTrackingLevel("Defect")},
                    { "Methodology", _environment.Methodology},
                };
                // Hosted and on-premise instances get mutually exclusive keys: administrative
                // contacts for hosted, the server base URL otherwise.
                if(_environment.IsHosted) {
                    dict.Add("AdministrativeContacts", _systemConfig.AdministrativeContacts);
                } else {
                    dict.Add("ServerBaseUrl", _systemConfig.ServerBaseUrl);
                }

                return dict;
            }
        }

        public IDictionary CustomColumnInfo {
            get {
                var columns = new Hashtable();
                // Only custom columns are kept, keyed by name. Two custom columns with the same
                // name would make Add throw.
                foreach(var column in _columnManager.GetAllColumns()) {
                    if(column.IsCustom) {
                        columns.Add(column.Name, column.Attributes);
                    }
                }
                return columns;
            }
        }

        public IDictionary UserInfo {
            get {
                Hashtable dictionary = new Hashtable {
                    {"Principal", _security.Ticket.Principal},
                    {"MemberID", _security.Ticket.MemberID},
                };
                // The query targets Member and is filtered below to IsSelf = true, so it describes
                // the logged-in member. It selects the username, the default role name and the
                // count of Scopes with ID 'Scope:0'. The two ideas fields are selected only when
                // ideas are enabled.
                IQuery2 query = new Query2( _meta.GetAssetType("Member"));
                query.Select("Username");
                query.Select("DefaultRole.Name");
                query.Select("Scopes[ID='Scope:0'].@Count");
                if(_ideasConfig.IsEnabled) {
                    query.Select("IdeasUserCache.IdeasUserID");
                    query.Select("IdeasUserCache.IdeasRole");
                }
                query.Filter.Include(_meta.GetAttributeDefinition("Member.IsSelf"), true);
                // Assets[0] requires the query to return at least one member, or this throws. Each
                // returned attribute is keyed by its definition token.
                foreach(IAttribute retAttr in _retriever.Retrieve(query).Assets[0].Attributes) {
                    dictionary.Add(retAttr.Definition.Token, retAttr.Value);
                }

                return dictionary;
            }
        }

        public IDictionary AssetInfo {
            get {
                var retVal = new Hashtable();
                // Counts each leaf asset type separately. A failure for one type records that
                // exception's full text under the type's token, and the loop goes on to the
                // others.
                foreach (IAssetType assetType in _meta.GetAllLeafAssetTypes()) {
                    try {
                        var count = new Query2(assetType) {
                            NeedTotal = true,
                        };
                        // Only TotalAvailable is read, and NeedTotal asks for it; a page size of 1
                        // keeps the rows actually fetched to a minimum.
                        count.Paging.Size = 1;
                        // If the name does not resolve to an attribute definition, the as-cast
                        // gives null. No filter is then added, and closed assets of that type are
                        // included in its count.
                        var attrDef = ((INameResolver) assetType)["AssetState"] as IAttributeDefinition;
                        if (attrDef != null) {
                            // exclude closed assets from count
                            count.Filter.Exclude(attrDef, AssetState.Closed);
                        }
                        retVal.Add(assetType.Token, _retriever.Retrieve(count).TotalAvailable);
                    } catch(Exception ex) {
                        retVal.Add(assetType.Token, ex.ToString());
                    }
                }
                
                return retVal;
            }
        }

        /// <summary>
        /// Reports whether ideas are enabled and the configured URL.
        /// </summary>
        public IDictionary IdeasInfo {
            get {
                return new Hashtable {
                    {"Enabled", _ideasConfig.IsEnabled},
                    {"Url", _ideasConfig.Url}
                };
            }
        }

        /// <summary>
        /// Reports whether analytics is enabled and the configured URL.
        /// </summary>
        public IDictionary AnalyticsInfo {
            get {
                return new Hashtable {
                    {"Enabled", _analyticsConfig.Enabled},
                    {"Url", _analyticsConfig.Url},
                };
            }
        }

        public IDictionary SMTPInfo {
            get {
                var retVal = new Hashtable {
                    {"Enabled", _smtpConfig.IsEmailEnabled},
                    { "AgentDisplayName", _smtpConfig.AgentDisplayName},
                    { "AlwaysSendFromSystem", _smtpConfig.AlwaysSendFromSystem }
                };

                // Agent address and server host, port and SSL settings are added only for
                // non-hosted instances; hosted reports show just the three general SMTP values.
                if (!_environment.IsHosted)
                {
                    retVal.Add("AgentAddress", _smtpConfig.AgentAddress);
                    retVal.Add("ServerHostName", _smtpConfig.ServerHostName);
                    retVal.Add("ServerPort", _smtpConfig.ServerPort);
                    retVal.Add("ServerSSL", _smtpConfig.EnableSsl);
                }

                return retVal;
            }
        }
    }
}
