/*
 * Defines the option sets for the LLM and Markdown services and turns any AuthorizationOptions
 * into an AuthorizationService that supplies the Authorization header for outgoing calls. Create
 * picks one strategy: the Gardezo OIDC cookie, a fixed Token or Bearer value, an OAuth
 * client-credentials exchange, or a placeholder that throws ConfigurationException. The OAuth
 * variant posts form-encoded credentials to the identity URL, caches the bearer header until it
 * expires, and lets concurrent callers share one in-flight fetch. ApiException carries the status
 * and body of a failed HTTP response into its message.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using HttpClient = System.Net.Http.HttpClient;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.PlatformServices
{
    /// <summary>
    /// Unlike the other option sets, enablement here comes from runtime checks rather than a
    /// configuration flag.
    /// </summary>
    public sealed class LlmServiceOptions : ServiceOptions, AuthorizationOptions
    {
        readonly IUserSettingsService _userSettingsService;

        public LlmServiceOptions(IUserSettingsService userSettingsService)
        {
	        _userSettingsService = userSettingsService;
        }

		public string Name { get { return "LlmService"; } }
		public bool UseGardezoOidc { get { return OidcKnownConfig.IsGARDEZOOidc; } }
        public string ServiceToken { get { return AppSettings.Platform.Llm.Token; } }
        public string BearerToken { get { return AppSettings.Platform.Llm.BearerToken; } }
        public string ClientId { get { return AppSettings.Platform.Llm.ClientId; } }
        public string ClientSecret { get { return AppSettings.Platform.Llm.ClientSecret; } }
        public Url IdentityUrl { get { return AppSettings.Platform.Llm.IdentityUrl; } }
        /// <summary>
        /// Both the AI feature visibility and the user setting must be true; &amp;&amp; skips the
        /// settings lookup when the feature is hidden.
        /// </summary>
        public bool IsEnabled => VisibilityExtensions.IsFeatureVisible("AI") && _userSettingsService.AIMEnabled;
        public string AppName { get { return AppSettings.Platform.Llm.AppName; } }
    }

    public sealed class MarkdownServiceOptions : ServiceOptions, AuthorizationOptions
    {
        public string Name { get { return "MarkdownService"; } }
        public bool UseGardezoOidc { get { return OidcKnownConfig.IsGARDEZOOidc; } }
        public string ServiceToken { get { return AppSettings.Platform.Markdown.Token; } }
        public string BearerToken { get { return AppSettings.Platform.Markdown.BearerToken; } }
        public string ClientId { get { return AppSettings.Platform.Markdown.ClientId; } }
        public string ClientSecret { get { return AppSettings.Platform.Markdown.ClientSecret; } }
        public Url IdentityUrl { get { return AppSettings.Platform.Markdown.IdentityUrl; } }
        public bool IsEnabled { get { return AppSettings.Platform.Markdown.Enabled; } }
        /// <summary>
        /// No app name is configured for this service, so null is returned.
        /// </summary>
        public string AppName { get { return null; } }
    }

    /// <summary>
    /// Message adds the numeric status and the response body, truncated to 512 characters, so logs
    /// show what the server returned without huge bodies.
    /// </summary>
    public class ApiException : Exception
    {
        public ApiException(string message, HttpStatusCode statusCode, string response, Exception innerException) : base(message, innerException)
        {
            StatusCode = statusCode;
            Response = response;
        }

        public override string Message
        {
            get
            {
                // Example: base message "X", status 404, response "nf" gives the lines X, Status:,
                // 404, Response:, nf joined by newlines; a null response prints (null).
                var message = new[]
                {
                    base.Message,
                    "Status:", ((int)StatusCode).ToString(),
                    "Response:", Response?.Truncate(512) ?? "(null)"
                };

                return message.Join("\n");
            }
        }

        public HttpStatusCode StatusCode { get; }
        public string Response { get; }
    }

    public abstract class AuthorizationService
    {
        public abstract Task<AuthenticationHeaderValue> GetAuthorizationHeaderAsync();

        /// <summary>
        /// Checks run in order: OIDC wins over any token, a service Token over a Bearer token, and
        /// OAuth is used only when the identity URL, client id and secret are all present.
        /// Otherwise a placeholder is returned that fails on use, so misconfiguration surfaces when
        /// a header is requested, not when the service is created.
        /// </summary>
        public static AuthorizationService Create(AuthorizationOptions options, IExceptionLogger logger)
        {
            if (options.UseGardezoOidc)
            {
	            return new GardezoOidcAuthorizationService();
			}

            if (!String.IsNullOrEmpty(options.ServiceToken))
            {
				return new FixedAuthorizationService("Token", options.ServiceToken);
            }

			if (!String.IsNullOrEmpty(options.BearerToken))
			{
				return new FixedAuthorizationService("Bearer", options.BearerToken);
			}

            if (options.IdentityUrl.HasValue && options.ClientId.HasValue() && options.ClientSecret.HasValue())
            {
                return new OAuthAuthorizationService((string)options.IdentityUrl, options.ClientId, options.ClientSecret, logger);
            }

            return new UnconfiguredAuthorizationService(options.Name);
        }
    }

    /// <summary>
    /// Returned when no credentials are configured; every header request throws
    /// ConfigurationException with the service name in its message.
    /// </summary>
    sealed class UnconfiguredAuthorizationService : AuthorizationService
    {
        readonly string _message;

        public UnconfiguredAuthorizationService(string name)
        {
            _message = name + ": Authorization is not configured";
        }

        public override Task<AuthenticationHeaderValue> GetAuthorizationHeaderAsync()
        {
            throw new ConfigurationException(_message);
        }
    }

    sealed class FixedAuthorizationService : AuthorizationService
    {
        /// <summary>
        /// The completed task is built once and handed to every caller, since the header never
        /// changes.
        /// </summary>
        readonly Task<AuthenticationHeaderValue> _header;

        public FixedAuthorizationService(string scheme, string token)
        {
            _header = Task.FromResult(new AuthenticationHeaderValue(scheme, token));
        }

        public override Task<AuthenticationHeaderValue> GetAuthorizationHeaderAsync()
        {
            return _header;
        }
    }

    /// <summary>
    /// Gets a bearer token through the OAuth client-credentials grant and reuses it until its
    /// expiry.
    /// </summary>
    sealed class OAuthAuthorizationService : AuthorizationService
    {
        readonly Uri _identityUri;
        readonly byte[] _contentBytes;
        readonly MediaTypeHeaderValue _contentType;

        /// <summary>
        /// One HttpClient shared by all instances, with cookies and redirects off and gzip/deflate
        /// decompression on.
        /// </summary>
        static readonly HttpClient SharedHttpClient = GetHttpClient();

        readonly HttpClient _httpClient;
        readonly IExceptionLogger _logger;

        /// <summary>
        /// _inflight holds the fetch currently running, if any, so concurrent refreshes await a
        /// single request; _cached starts as an empty Result whose header is null, which forces a
        /// fetch on first use.
        /// </summary>
        Lazy<Task<Result>> _inflight;
        Result _cached = new Result();

        /// <summary>
        /// Pairs the bearer header with its UTC expiry. The parameterless form has a null header
        /// and default expiry, so HeaderIfNotExpired returns null for it.
        /// </summary>
        sealed class Result
        {
            public readonly AuthenticationHeaderValue Header;
            readonly DateTime _expiresAt;

            public Result()
            {
            }

            public Result(TokenResponse tokenResponse)
            {
                Header = new AuthenticationHeaderValue("Bearer", tokenResponse.AccessToken);
                // Expiry is counted from when the response is parsed: ExpiresIn 3600 gives now
                // plus one hour, while 0 makes the token expired at once, so the next call fetches
                // again.
                _expiresAt = DateTime.UtcNow.AddSeconds(tokenResponse.ExpiresIn);
            }

            public AuthenticationHeaderValue HeaderIfNotExpired
            {
                get
                {
                    return DateTime.UtcNow >= _expiresAt ? null : Header;
                }
            }
        }

        public OAuthAuthorizationService(string identityUrl, string clientId, string clientSecret, IExceptionLogger logger)
        {
            _identityUri = new Uri(identityUrl);
            // The form body is encoded once here and reused for every token request.
            _contentBytes = GetContentBytes(clientId, clientSecret);
            _contentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");

            _httpClient = SharedHttpClient;

            _logger = logger;
        }

        static byte[] GetContentBytes(string clientId, string clientSecret)
        {
            var kvps = new[]
            {
                new { Key = "grant_type", Value = "client_credentials" },
                new { Key = "client_id", Value = clientId },
                new { Key = "client_secret", Value = clientSecret },
                new { Key = "scope", Value = "openid gardezo-svc" }
            };

            // Each value is URL-encoded and pairs are joined with '&', e.g.
            // grant_type=client_credentials&client_id=abc&client_secret=...&scope=openid+gardezo-svc.
            var contentString = String.Join("&", kvps.Select(kvp => kvp.Key + "=" + HttpUtility.UrlEncode(kvp.Value)));

            return Encoding.UTF8.GetBytes(contentString);
        }

        static HttpClient GetHttpClient()
        {
            return new HttpClient(new HttpClientHandler
            {
                UseCookies = false,
                AllowAutoRedirect = false,
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
            });
        }

        /// <summary>
        /// The fast path returns the cached header without awaiting; only an empty or expired cache
        /// goes through RefreshCacheAsync.
        /// </summary>
        public override Task<AuthenticationHeaderValue> GetAuthorizationHeaderAsync()
        {
            var header = _cached.HeaderIfNotExpired;

            return header != null
                ? Task.FromResult(header)
                : RefreshCacheAsync();
        }

        async Task<AuthenticationHeaderValue> RefreshCacheAsync()
        {
            // The Lazy ensures that only the instance winning the CompareExchange ever runs
            // FetchTokenAsync; losing callers discard theirs unstarted.
            var created = new Lazy<Task<Result>>(FetchTokenAsync);

            // Installs this Lazy only when no fetch is running; a non-null result means another
            // caller started one, and this caller awaits it instead.
            var existing = Interlocked.CompareExchange(ref _inflight, created, null);
            if (existing != null)
            {
                var result = await existing.Value;
                return result.Header;
            }

            try
            {
                var result = await created.Value;
                // Only the caller that started the fetch updates the cache; waiting callers just
                // take the header.
                _cached = result;
                return result.Header;
            }
            finally
            {
                // Cleared on success and on failure, so a later refresh starts a new fetch rather
                // than rejoining a finished or faulted one.
                _inflight = null;
            }
        }

        /// <summary>
        /// Any failure, including a non-OK status or an unparseable body, is logged with its detail
        /// and replaced by an Exception with a fixed message, so callers see only that message
        /// while the log holds the cause.
        /// </summary>
        async Task<Result> FetchTokenAsync()
        {
            try
            {
                using (var request = new HttpRequestMessage(HttpMethod.Post, _identityUri))
                {
                    request.Content = new ByteArrayContent(_contentBytes) { Headers = { ContentType = _contentType } };

                    using (var response = await _httpClient.SendAsync(request))
                    {
                        var status = response.StatusCode;
						var responseData = await response.Content?.ReadAsStringAsync();

                        var tokenResponse = ParseResponse(status, responseData);
                        return new Result(tokenResponse);
                    }
                }
            }
            catch (Exception ex)
            {
				_logger.Log(ex);
                throw new Exception("An error occurred while fetching identity token");
            }
        }

        /// <summary>
        /// Only a 200 response is deserialized; any other status, or a 200 whose JSON fails to
        /// parse, throws ApiException with the status and body, carrying the parse error as inner
        /// exception when there was one.
        /// </summary>
        static TokenResponse ParseResponse(HttpStatusCode status, string responseData)
        {
            Exception deserializationException = null;

            if (status == HttpStatusCode.OK)
            {
                try
                {
                    return JsonConvert.DeserializeObject<TokenResponse>(responseData);
                }
                catch (Exception ex)
                {
                    deserializationException = ex;
                }
            }

            throw new ApiException("Unexpected response while fetching identity token", status, responseData, deserializationException);
        }
    }

	sealed class GardezoOidcAuthorizationService : AuthorizationService
	{
		public override Task<AuthenticationHeaderValue> GetAuthorizationHeaderAsync()
		{
			// The access token is read from the current request's OIDC cookie on each call, so an
			// active HTTP request context is required; a missing cookie yields a Bearer header
			// with a null value.
			return Task.FromResult(new AuthenticationHeaderValue("Bearer", HttpContext.Current.Request.Cookies.Get(OidcKnownConfig.AccessTokenCookie)?.Value));
		}
	}
}
