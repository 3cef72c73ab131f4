/*
 * Registers this instance with a remote billing service and reads usage, contact and attachment
 * data from it over HTTP. Registration state is a "RegistrationDate" config string. Register
 * writes it on success and clears it on a WebException, and IsRegistered needs both the Cashier
 * feature toggle and a non-null stored date. Remote reads send an instance-id header and pass
 * HandleException to the HTTP client, which turns a 401 into UnregisteredException. GetRenewalInfo
 * answers that exception by clearing the date, registering again and retrying once.
 * IsRegistrationStale compares the stored date with the write times of license files.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using ElviRa.Licensing;
using ElviRa.Security;
using ElviRa.SystemConfig;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Models.Billing;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices
{
    public class BillingService : IBillingService
    {
        private readonly IConfigWriter _configWriter;
        private readonly IConfigReader _configReader;
        private readonly IExceptionLogger _exceptionLogger;
        private readonly IJsonSerializer _jsonSerializer;
        private readonly IAuthenticator _authenticator;
        private readonly ILocalizer _localizer;
        private readonly IHttpClient _httpClient;
        private readonly IApplicationSettings _settings;
        private readonly ICurrentLicense _currentLicense;
        private readonly IWebApplicationConfiguration _webAppConfig;
        private readonly FeatureToggles _featureToggles;

        public BillingService(IConfigWriter configWriter, IConfigReader configReader, IExceptionLogger exceptionLogger,
            IJsonSerializer jsonSerializer, IAuthenticator authenticator, ILocalizer localizer, IHttpClient httpClient,
            IApplicationSettings settings, ICurrentLicense currentLicense, IWebApplicationConfiguration webAppConfig, FeatureToggles featureToggles)
        {
            _configWriter = configWriter;
            _configReader = configReader;
            _exceptionLogger = exceptionLogger;
            _jsonSerializer = jsonSerializer;
            _authenticator = authenticator;
            _localizer = localizer;
            _httpClient = httpClient;
            _settings = settings;
            _currentLicense = currentLicense;
            _webAppConfig = webAppConfig;
            _featureToggles = featureToggles;
        }

        public string SupportUrl
        {
            get { return "https://support.vendor.example/"; }
        }

        public string CompareEditionsUrl
        {
            get { return "https://go.vendor.example/CompareEditions"; }
        }

        /// <summary>
        /// Returns CannotProceed, with no network call, unless billing is enabled and the
        /// registration URL, registration key, customer id and instance id are all non-blank. A
        /// successful POST stores the current UTC time. A WebException is logged, clears the date
        /// so IsRegistered becomes false, and returns Failure. Other exception types propagate.
        /// </summary>
        public RegistrationResult Register()
        {
            var instanceId = _settings.SecretInstanceId();

            if (IsBillingEnabled &&
                !String.IsNullOrWhiteSpace(_settings.RegistrationUrl()) &&
                !String.IsNullOrWhiteSpace(_currentLicense.RegistrationKey) &&
                !String.IsNullOrWhiteSpace(_currentLicense.CustomerId) &&
                !String.IsNullOrWhiteSpace(_settings.SecretInstanceId()))
            {
                try
                {
                    // Form-encoded POST of the three values. Any response body is ignored; success
                    // means only that no exception was thrown.
                    _httpClient.Post(_settings.RegistrationUrl(), new Dictionary<string, string>
                    {
                        {"instanceId", instanceId},
                        {"registrationKey", _currentLicense.RegistrationKey},
                        {"customerId", _currentLicense.CustomerId}
                    });
                    SetRegistrationDate();
                    return RegistrationResult.Success;
                }
                catch (WebException ex)
                {
                    _exceptionLogger.Log(ex);
                    ClearRegistrationDate();
                    return RegistrationResult.Failure;
                }
            }

            return RegistrationResult.CannotProceed;
        }

        private void SetRegistrationDate()
        {
            // Written through ToIsoString; GetRegistrationDate parses it back as UTC.
            _configWriter.SetString("RegistrationDate", DateTime.UtcNow.ToIsoString());
        }

        private void ClearRegistrationDate()
        {
            // Writing null undoes registration, because IsRegistered and GetRegistrationDate both
            // treat a null stored value as unregistered.
            _configWriter.SetString("RegistrationDate", null);
        }

        /// <summary>
        /// Renewal infos are fetched only when the instance is registered. MaxUsers first becomes
        /// the sum of the renewal MaxUsers values. It is then overwritten by the license limit
        /// whenever the license is not unlimited, so that limit wins: renewals of 10 and 15 give
        /// 25, but a license capped at 20 reports 20. ActiveUsers is filled in on every path.
        /// </summary>
        public Usage GetUsage()
        {
            var usage = new Usage();

            try
            {
                if (IsRegistered)
                {
                    var renewalInfos = GetRenewalInfo();

                    // A null deserialized result becomes an empty array, so callers can enumerate
                    // RenewalInfos without a null check.
                    if (renewalInfos != null)
                    {
                        usage.RenewalInfos = renewalInfos;
                        usage.MaxUsers = usage.RenewalInfos.Sum(renewalInfo => renewalInfo.MaxUsers);
                    } 
                    else {
                        usage.RenewalInfos = new RenewalInfo[0];
                    }
                }
            }
            catch (WebException)
            {
                // Only WebException is caught here. An UnregisteredException raised by the retry
                // inside GetRenewalInfo leaves this method.
                usage.ErrorList.Add(_localizer.Resolve("Account'CommunicationError"));
            }

            if (!_currentLicense.IsUnlimitedActiveUsers)
            {
                usage.MaxUsers = _currentLicense.MaxAllowedActiveUsers;
            }

            usage.ActiveUsers = _authenticator.ActiveCount;
            return usage;
        }

        /// <summary>
        /// An unregistered instance gets an empty contact, not null. Null means the remote read
        /// failed: a WebException is logged, while a 401 (UnregisteredException) is not.
        /// </summary>
        public ElviRaContact GetElviRaContact()
        {
            if (!IsRegistered)
            {
                return new ElviRaContact();
            }

            try
            {
                return InternalGetElviRaContact();
            }
            catch (WebException exception)
            {
                _exceptionLogger.Log(exception);
                return null;
            }
            catch (UnregisteredException)
            {
                return null;
            }
        }

        /// <summary>
        /// Throws BillingDisabledException whenever the toggle is off, whatever the registration
        /// state. Because HandleException always throws, a failed request surfaces as an exception,
        /// not as a null response. The returned Stream is the open response stream, and two
        /// response headers supply its content type and name.
        /// </summary>
        public Attachment GetAttachment(string opportunityId)
        {
            if (!IsBillingEnabled)
            {
                throw new BillingDisabledException();
            }
            var headers = GetCashierHeaders();
            var url = new V1Url(_settings.AttachmentUrl());
            url.SetParameter("opportunityId", opportunityId);
            var response = _httpClient.GetResponse(url.ToString(), headers, HandleException);
            var result = new Attachment {
                Stream = response.Stream,
                ContentType = response.Headers["Attachment-Content-Type"],
                Name = response.Headers["Attachment-Name"],
            };
            return result;
        }

        private ElviRaContact InternalGetElviRaContact()
        {
            // The instance-id header is the only identification this read sends.
            var headers = GetCashierHeaders();
            var json = _httpClient.Get(_settings.ElviRaContactUrl(), headers, HandleException);

            return _jsonSerializer.Deserialize<ElviRaContact>(json, JsonSerializerStyle.WebApiStyle);
        }

        /// <summary>
        /// Retries at most once. The retry runs whatever Register returns, including Failure or
        /// CannotProceed, and any exception from the retry propagates to the caller.
        /// </summary>
        public RenewalInfo[] GetRenewalInfo()
        {
            try
            {
                return InternalGetRenewalInfo();
            }
            catch (UnregisteredException)
            {
                // Currently do not know under what conditions this will happen, but when it does, 
                // the instance will no longer be registered. To first reset the registration and then reregister.

                ClearRegistrationDate();
                Register();
                return InternalGetRenewalInfo();
            } 
            
        }

        private RenewalInfo[] InternalGetRenewalInfo()
        {
            var headers = GetCashierHeaders();
            var json = _httpClient.Get(_settings.RenewalInfoUrl(), headers, HandleException);

            return _jsonSerializer.Deserialize<RenewalInfo[]>(json, JsonSerializerStyle.WebApiStyle);
        }

        /// <summary>
        /// Each remote read identifies this installation by its secret instance id in the
        /// "Cashier-Instance-ID" header.
        /// </summary>
        private Dictionary<string, string> GetCashierHeaders()
        {
            var headers = new Dictionary<string, string>() {
                {"Cashier-Instance-ID", _settings.SecretInstanceId() }
            };

            return headers;
        }

        /// <summary>
        /// Never returns normally: every path throws. Only a ProtocolError whose HTTP status is 401
        /// Unauthorized becomes UnregisteredException, with the original as inner exception.
        /// Non-web errors, web errors without an HTTP response, and other statuses are rethrown as
        /// they are.
        /// </summary>
        private void HandleException(Exception ex)
        {
            if (!(ex is WebException webException))
            {
                throw ex;
            }
            if (!(webException.Response is HttpWebResponse httpResponse))
            {
                throw ex;
            }
            if (webException.Status == WebExceptionStatus.ProtocolError && httpResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnregisteredException(ex);
            }

            throw ex;
        }
        
        /// <summary>
        /// This single toggle gates Register, GetAttachment and IsRegistered, and through
        /// IsRegistered the usage and contact reads.
        /// </summary>
        private bool IsBillingEnabled => _featureToggles.IsCashierEnabled;

        private string SerializedRegistrationDate
        {
            get { return _configReader.GetString("RegistrationDate", null); }
        }

        public bool IsRegistered
        {
            get { return IsBillingEnabled && SerializedRegistrationDate != null; }
        }

        private DateTime? GetRegistrationDate()
        {
            var serializedRegistrationDate = SerializedRegistrationDate;
            if (serializedRegistrationDate == null)
            {
                return null;
            }

            // AssumeUniversal with AdjustToUniversal reads a string that has no offset as UTC and
            // yields a UTC value, matching the UTC file times it is compared with.
            return DateTime.Parse(serializedRegistrationDate, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        /// <summary>
        /// True when no date is stored, or when any *.lic file in the bin folder has a UTC write
        /// time later than the stored date. For example, a license file written an hour after the
        /// stored registration time makes it stale.
        /// </summary>
        public bool IsRegistrationStale
        {
            get
            {
                var registrationDate = GetRegistrationDate();
                if (registrationDate == null)
                {
                    return true;
                }
                return Directory.EnumerateFiles(_webAppConfig.GetPhysicalPathOf("bin"), "*.lic")
                    .Any(license => File.GetLastWriteTimeUtc(license) > registrationDate.Value);
            }
        }
    }
    
    /// <summary>
    /// Marks a 401 from the billing service. The parameterless constructor wraps a new empty
    /// Exception, so InnerException is never null.
    /// </summary>
    public class UnregisteredException : Exception
    {
        public UnregisteredException()
            : this(new Exception())
        {
        }

        public UnregisteredException(Exception exception)
            : base("Unregistered instance", exception)
        {
        }
    }

    /// <summary>
    /// The message is a localization key, the same "Account'…" form that GetUsage passes to the
    /// localizer.
    /// </summary>
    public class BillingDisabledException : Exception
    {
        public BillingDisabledException() : this(new Exception())
        {
        }

        public BillingDisabledException(Exception exception) : base("Account'UnableToRegister", exception)
        {
        }
    }
}
