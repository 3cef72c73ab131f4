/*
 * Bootstraps and runs the ASP.NET web application. The static constructor starts meta model
 * loading before any request arrives. Application_Start configures logging, the service locator,
 * telemetry, modules, routes, feature toggles, catch-up subscriptions and domain event handlers,
 * and unloads the AppDomain if any of these steps fail. Per-request handlers set up request
 * storage and culture, dispose request-scoped container objects and strip the Server header.
 * Errors go to telemetry, ELMAH and timestamped log files, and Application_End flushes
 * subscriptions and disposes the telemetry providers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Configuration;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using Elmah;
using log4net.Config;
using MvcContrib.Routing;
using OpenTelemetry;
using OpenTelemetry.Metrics;
using OpenTelemetry.Trace;
using StructureMap;
using ElviRa.Data;
using ElviRa.EntityStorage;
using ElviRa.Data.Sql2k;
using ElviRa.Eventing;
using ElviRa.EventStore;
using ElviRa.EventStore.ActivityStreams;
using ElviRa.EventStore.MetaStream;
using ElviRa.EventTracing;
using ElviRa.Licensing;
using ElviRa.Domain;
using ElviRa.Domain.Eventing;
using ElviRa.Profile;
using ElviRa.Security;
using ElviRa.ServiceLocator;
using ElviRa.Shared;
using ElviRa.SystemConfig;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.IceNine.Shim;
using ElviRa.Web.Config;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Eventing;
using ElviRa.Web.EventTracing;
using ElviRa.Web.Filters;
using ElviRa.Web.Infrastructure.Composition;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Web.Webhook;
using Configuration = ElviRa.Utility.Configuration;
using ElviRa.Web.WebRealtime;
using ElviRa.Module.ProjectRoles;
using ElviRa.Web.Telemetry;
using ElviRa.Web.DomainServices.FieldOrder;

namespace ElviRa.Web
{
    public class Global : HttpApplication
    {
        /// <summary>
        /// Both providers stay null when OpenTelemetry is disabled, so the null-conditional Dispose
        /// calls in Application_End skip them.
        /// </summary>
        private static TracerProvider? _tracerProvider;
        private static MeterProvider? _meterProvider;
        /// <summary>
        /// Assigned once in Application_Start over the application root and "user.config"; nothing
        /// else in this class reads it.
        /// </summary>
        private static DomainFileWatcher? UserConfigFileWatcher;

        /// <summary>
        /// Runs once before the first use of Global. Meta loading is only started here, and both
        /// inputs are passed as delegates so MetaModelHelper decides when to read the setting and
        /// when to open a store.
        /// </summary>
        static Global()
        {
            // HACK - need this to force the statics in LicensingSettings to run before Meta, due to some pretty nasty dependencies.
            var _ = LicensingSettings.Current;

            Func<string> meta = () => System.Configuration.ConfigurationManager.AppSettings["Meta"];

            // The factory is built from the "ConnectionString" setting, and the delegate simply
            // forwards to its Create method on each call.
            var dataStoreFactory = new DataStoreFactory(Configuration.GetString("ConnectionString"), new ExceptionLogger());
            Func<IDataStore> DataStore = dataStoreFactory.Create;

            MetaModelHelper.StartLoading(meta, DataStore);
        }

        #region Internal context properties

        /// <summary>
        /// Every property below resolves through Locator on each access and caches nothing, so the
        /// lifetime of each result is whatever the container registration gives it.
        /// </summary>
        internal static UserProfile CurrentUserProfile => Locator.Resolve<UserProfile>();
        /// <summary>
        /// Reads the profile stored by Application_BeginRequest. Outside a request
        /// HttpContext.Current is null and this throws; before BeginRequest has run it yields null.
        /// </summary>
        internal static IProfile RequestStorage => (IProfile) HttpContext.Current.Items["RequestStorage"];
        internal static IAuthenticator Authenticator => Locator.Resolve<IAuthenticator>();
        internal static IDataStore DataStore => Locator.Resolve<IDataStore>();
        internal static IColumnManager ColumnManager => Locator.Resolve<IColumnManager>();
        internal static IVisibilityManager Visibility => Locator.Resolve<IVisibilityManager>();
        internal static IControlManager ControlManager => Locator.Resolve<IControlManager>();
        internal static Meta.IMetaModel MetaModel => Locator.Resolve<Meta.IMetaModel>();
        internal static ITimeProvider Time => Locator.Resolve<ITimeProvider>();
        public static Web.Util.ILocalizer Loc => Locator.Resolve<Web.Util.ILocalizer>();
        internal static ISkin Skin => Locator.Resolve<ISkin>();
        internal static string StaticPath => Locator.Resolve<IWebApplicationConfiguration>().StaticContentVirtualPath;

        internal static string ResourcePath => Locator.Resolve<IWebApplicationConfiguration>().ApplicationVirtualPath;

        internal static string SvgBundle => Locator.Resolve<IWebApplicationConfiguration>().SvgBundle;

        internal static bool EffortTracking => Locator.Resolve<IEffortTrackingSettingManager>().EffortTrackingSetting;

        /// <summary>
        /// True only when the goal style setting is GoalStyle.Modern.
        /// </summary>
        internal static bool GoalsRelateToEpics => Locator.Resolve<IGoalStyleSettingManager>().GoalStyleSetting == GoalStyle.Modern;

        internal static bool CapacityTracking => Locator.Resolve<ICapacityLevelManager>().IsCapacityPlanningEnabled;

        internal static ContextMapSelection DefaultContextMap => Locator.Resolve<ContextMapSelection>();

        /// <summary>
        /// These three come from UIFactory.Default rather than from the locator.
        /// </summary>
        internal static IEntitySpace SystemEntitySpace => UIFactory.Default.GetSystemEntitySpace();
        internal static IEntitySpace UserEntitySpace => UIFactory.Default.GetUserEntitySpace();
        internal static IEntitySpace RequestEntitySpace => UIFactory.Default.GetRequestEntitySpace();
        public static ElviRa.Services Services => Locator.Resolve<ElviRa.Services>();
        public static ISystemConfigData SystemConfig => Locator.Resolve<ISystemConfigData>();
        internal static ServicesFrontEnd ServicesFrontEnd => Locator.Resolve<ServicesFrontEnd>();
        internal static IFilterMeta FilterMeta => Locator.Resolve<IFilterMeta>();
        internal static IContextManager ContextManager => Locator.Resolve<IContextManager>();

        /// <summary>
        /// maxRequestLength is configured in kilobytes, so a value of 4096 gives 4096 * 1024 =
        /// 4,194,304 bytes. The int product wraps for settings above 2,097,151.
        /// </summary>
        public static int MaxUploadBytes
        {
            get
            {
                var section = (HttpRuntimeSection) System.Configuration.ConfigurationManager.GetSection("system.web/httpRuntime");
                return section.MaxRequestLength * 1024;
            }
        }

        /// <summary>
        /// A null key abandons every stored user profile; any other key abandons only that one.
        /// </summary>
        internal static void DeleteUserLayer(string profileKey)
        {
            if(profileKey == null)
                Locator.Resolve<UserProfileStoreManager>().AbandonAll();
            else
                Locator.Resolve<UserProfileStoreManager>().Abandon(profileKey);
        }

        #endregion

        #region Authentication/Authorization

        internal static void Login(Ticket ticket)
        {
            Services.LogIn(ticket);
        }
        internal static void Logout()
        {
            Services.Logout();
        }

        #endregion

        /// <summary>
        /// Appends the virtual path with slashes turned into dots, so base "Auth" under "/App"
        /// gives ".V1.Auth.App" and under "/" gives ".V1.Auth.". This keeps cookies apart for
        /// instances sharing a host.
        /// </summary>
        public static string GetInstanceSpecificCookieName(string baseName)
        {
            return ".V1." + baseName + HttpRuntime.AppDomainAppVirtualPath.Replace('/', '.');
        }

        #region Event Handlers

        /// <summary>
        /// Order matters: the locator must be initialized before any Resolve call, and modules load
        /// before routes, subscriptions and event hookups that rely on their registrations.
        /// </summary>
        protected void Application_Start(object sender, EventArgs e)
        {
            try
            {
                // Configures log4net from the application configuration file.
                XmlConfigurator.Configure();
                UserConfigFileWatcher = new DomainFileWatcher(HttpRuntime.AppDomainAppPath, "user.config");
                // Diagnostics is not enabled in this environment... don't know why.
                // So, lets add a listener that converts AppDomain asserts into ApplicationExceptions.
                // It doesn't work in Diagnositics is turned off...
                Debug.Listeners.Add(new AssertListener());

                var elviRaResolver = new ElviRaResolver();
                // From here on, every Locator.Resolve in this class goes through this resolver.
                Locator.InitializeWith(elviRaResolver);

                ConfigureOpenTelemetryInstrumentation();
                var moduleLoader = new ModuleLoader(elviRaResolver);
                moduleLoader.LoadModules();

                // Removes the default view engines before IceNineCore.Configure runs.
                ViewEngines.Engines.Clear();
                IceNineCore.Configure();
                System.Web.Http.GlobalConfiguration.Configure(WebApiConfig.Register);

                // Only the exact string "true" turns on test route rewriting.
                if (System.Configuration.ConfigurationManager.AppSettings["RewriteRoutesForTesting"] == "true")
                {
                    RouteDebugger.RewriteRoutesForTesting(RouteTable.Routes);
                }
                ExpressionMvcRouteResolver.Instance.Load();
                // Suppresses the X-AspNetMvc-Version response header.
                MvcHandler.DisableMvcResponseHeader = true;

                ToggleFeatures();

                RegisterCatchupSubscriptions();
                HookupDomainEvents();
                InitializeContainer();
            }
            catch
            {
                // Unloading the AppDomain means the next request restarts the application instead
                // of running half-initialized. The rethrow keeps the original error.
                HttpRuntime.UnloadAppDomain();
                throw;
            }
        }

        private static void ConfigureOpenTelemetryInstrumentation()
        {
            if (!OpenTelemetryConfig.IsEnabled)
                return;
            _meterProvider = OpenTelemetryProviders.BuildMeterProvider();
            _tracerProvider = OpenTelemetryProviders.BuildTracerProvider();
        }

        /// <summary>
        /// With RunSilent set, nothing below is registered, including webhooks and realtime
        /// updates.
        /// </summary>
        private static void RegisterCatchupSubscriptions()
        {
            if(AppSettings.RunSilent) return;

            var metaStreamSubscription = Locator.Resolve<MetaStreamSubscription>();

            // The audit limit defaults to Horizon when the setting is absent, and Locator.With
            // supplies it as the PendingEventsLimit dependency when AuditSubscription is built.
            var auditLimit = Configuration.GetEnum("AuditSubscription.PendingEventsLimit",
                AuditSubscription.PendingEventsLimit.Horizon);
            var auditSubscription = Locator
                .With(typeof(AuditSubscription.PendingEventsLimit), auditLimit)
                .Resolve<AuditSubscription>();

            var catchupSubscriptionManager = Locator.Resolve<ICatchupSubscriptionManager>();

            catchupSubscriptionManager.Register(metaStreamSubscription);
            catchupSubscriptionManager.Register(auditSubscription);

            // The manager is told by subscription name which subscription has new work. Audit is
            // posted on every data change and the meta stream on every committed meta event.
            Locator.Resolve<IDomainEvents>().DataChanged += (source, args) => { catchupSubscriptionManager.Post(auditSubscription.Name); };

            OnMetaEventCommitted((source, args) => { catchupSubscriptionManager.Post(metaStreamSubscription.Name); });

            var featureToggles = Locator.Resolve<FeatureToggles>();

            // Probation notifications are registered whether or not webhooks are enabled.
            var webhookProbationNotification = Locator.Resolve<WebhookProbationNotification>();
            webhookProbationNotification.Register();

            if(featureToggles.AreWebhooksEnabled)
            {
                ConfigureWebhookSubscriptions();
            }

            if (featureToggles.IsRealtimeUpdatesEnabled)
            {
                var realtimeMatcherSubscription = Locator.Resolve<RealtimeEventPublisher>();
                // Realtime updates handle each committed meta event directly inside the event
                // handler, not through the catch-up manager.
                OnMetaEventCommitted((source, args) => { realtimeMatcherSubscription.ProcessEvent(args.MetaEvent); });
            }
        }

        /// <summary>
        /// Sets up a matcher subscription posted on every meta event commit, and one dispatch
        /// subscription per registered webhook GUID. Webhook event commits post under the GUID's
        /// string form.
        /// </summary>
        private static void ConfigureWebhookSubscriptions()
        {
            var catchupSubscriptionManager = Locator.Resolve<ICatchupSubscriptionManager>();
            var matcherSubscription = Locator.Resolve<MatcherSubscription>();
            catchupSubscriptionManager.Register(matcherSubscription);
            OnMetaEventCommitted((source, args) => { catchupSubscriptionManager.Post(matcherSubscription.Name); });

            var webhookSubscriptionRegistry = Locator.Resolve<IWebhookSubscriptionRegistry>();

            // Select is lazy; ForEach enumerates the registry result here, and the registry is
            // queried again for URLs below.
            var guids = webhookSubscriptionRegistry.Get().Select(subscription => subscription.Guid);
            guids.ForEach(guid => ConfigureDispatchSubscription(guid));

            var eventRegistry = Locator.Resolve<IWebhookEventRegistry>();
            eventRegistry.WebhookEventCommitted += (source, args) => catchupSubscriptionManager.Post(args.SubscriptionGuid.ToString());

            // Legacy dispatch is per distinct URL, so three subscriptions sharing two URLs yield
            // two legacy subscriptions.
            var urls = webhookSubscriptionRegistry.Get().Select(subscription => subscription.Url).Distinct();
            urls.ForEach(url => ConfigureDispatchSubscriptionWithUrl(url));

            // Subscriptions created later get a GUID-based dispatch subscription only. No legacy
            // URL subscription is added for them here.
            webhookSubscriptionRegistry.WebhookSubscriptionCreated += (source, args) => ConfigureDispatchSubscription(args.SubscriptionGuid);
        }

        /// <summary>
        /// Resolves MetaStreamService on each call. Handlers share one event only because the
        /// container returns the same instance, which CatchupSubscriptionIoc registers as a
        /// singleton.
        /// </summary>
        private static void OnMetaEventCommitted(EventHandler<MetaStreamService.MetaEventCommittedEventArgs> handler)
        {
            MetaStreamService metaStreamService = Locator.Resolve<MetaStreamService>();
            metaStreamService.MetaEventCommitted += handler;
        }

        /// <summary>
        /// Initialize binds the subscription to its GUID before it is handed to the manager.
        /// </summary>
        private static void ConfigureDispatchSubscription(Guid subscriptionGuid)
        {
            var subscription = Locator.Resolve<WebhookDispatchSubscription>();
            subscription.Initialize(subscriptionGuid);
            var catchupSubscriptionManager = Locator.Resolve<ICatchupSubscriptionManager>();
            catchupSubscriptionManager.Register(subscription);
        }

        private static void ConfigureDispatchSubscriptionWithUrl(string url)
        {
            var subscription = Locator.Resolve<LegacyWebhookDispatchSubscription>();
            subscription.Initialize(url);
            var catchupSubscriptionManager = Locator.Resolve<ICatchupSubscriptionManager>();
            catchupSubscriptionManager.Register(subscription);
        }

        // Purposefully decoupling data domain from web. This layer is responsible for mediating/maintaining that separation.
        private static void HookupDomainEvents()
        {
            // Each handler resolves its listener when the event fires, not at hookup time, so it
            // gets whatever instance the container supplies then.
            IDomainEvents domainEvents = Locator.Resolve<IDomainEvents>();

            domainEvents.ExpressionChanged += (source, args) => Locator.Resolve<ExpressionEmailGenerator>().OnExpressionChanged(args);
            domainEvents.DataChanged += (source, args) => Locator.Resolve<SubscriptionListener>().OnDataChanged(args);
			domainEvents.CustomFieldChanged += (source, args) => Locator.Resolve<CustomFieldOrderChangedListener>().OnCustomFieldChanged(args);
            domainEvents.InvitedToSpace += (source, args) => Locator.Resolve<InvitedToSpaceEmailGenerator>().OnMemberInvitedToSpace(args);
            // Only the asset oid's token is passed on to the epic event source.
            domainEvents.EpicCreated += (sender, e) => Locator.Resolve<EpicEventSource>().EpicCreated(e.Data.AssetOid.Token);

            // A missing, empty or relative URL fails the absolute check, and no webhook handler is
            // added. The URL read here is captured by the handler.
            string url = Configuration.GetString("ExpressionChangedWebHookUrl");
            if (Uri.IsWellFormedUriString(url, UriKind.Absolute)) {
                domainEvents.ExpressionChanged += (source, args) => Locator.Resolve<ExpressionChangedWebHook>().OnExpressionChanged(args, url);
            }

        }

        private static void ToggleFeatures()
        {
            // Four features default to enabled; BudgetAllocationToolTip defaults to disabled.
            ToggleFeature("ScorecardEnabled", "Scorecard", true);
            ToggleFeature("BudgetAllocationToolTipEnabled", "BudgetAllocationToolTip");
            ToggleFeature("TeamWorkspacesEnabled", "TeamWorkspaces", true);
            ToggleFeature("BudgetBySwagEnabled", "BudgetBySwag", true);
            ToggleFeature("IterationPlanningBoardEnabled", "IterationPlanningBoard", true);
        }

        /// <summary>
        /// Only ever denies a feature when the setting is false; a true setting leaves licensing
        /// unchanged.
        /// </summary>
        private static void ToggleFeature(string configKey, string feature, bool defaultValue = false)
        {
            if(!Configuration.GetBool(configKey, defaultValue))
            {
                LicensingSettings.LicenseManager.DenyNamedFeature(feature);
            }
        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            // Each request gets a fresh root profile. Items.Add throws if the key is already
            // present.
            IProfile storage = new UserProfileStore().RootProfile;
            Context.Items.Add("RequestStorage", storage);

            CultureInfo culture;
            try
            {
                // HACK: this previously always returned CultureInfo.CurrentCulture, which can throw
                // ArgumentExceptions for certain cultures.  For now, lets just default to invariant,
                // but may want to eventually accept other specifically supported cultures.
                culture = Context.Request.UserLanguages != null
                    ? CultureInfo.CreateSpecificCulture(Context.Request.UserLanguages[0])
                    : CultureInfo.InvariantCulture;
            }
            catch
            {
                // Default to invariant culture.
                culture = CultureInfo.InvariantCulture;
            }

            // Both formatting and resource lookup use the chosen culture for the rest of the
            // request.
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        protected void Application_EndRequest(object sender, EventArgs e)
        {
            // Disposes and clears objects StructureMap scoped to this request's HttpContext.
            StructureMap.Web.HttpContextLifecycle.DisposeAndClearAll();
        }

        protected void Application_PreSendRequestHeaders(object sender, EventArgs e)
        {
            // Response.Headers can only be modified in the integrated pipeline; in classic mode
            // the call would throw PlatformNotSupportedException.
            if(HttpRuntime.UsingIntegratedPipeline)
            {
                Context.Response.Headers.Remove("Server");
            }
        }

        protected void Application_Error(object sender, EventArgs e)
        {
            // Writes the raw last error only to a file, not through Log.
            LogToFile(Server.GetLastError());
            try
            {
                // Discards partial output, then transfers to the "$Error" page, carrying over the
                // "W" request parameter when present. Any failure during the transfer is
                // swallowed.
                Context.Response.ClearContent();
                var url = new V1Url();
                url.SetParameter("Page", "$Error");
                if(Context.Request["W"] != null)
                {
                    url.SetParameter("W", Context.Request["W"]);
                }
                Server.Transfer(url.ToString());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Null exceptions and thread aborts are ignored. The exception is wrapped with the
        /// caller's stack, skipping this frame and including file info, and each sink runs in its
        /// own try so one failing sink does not stop the others.
        /// </summary>
        internal static void Log(Exception exception)
        {
            if(exception == null || exception.IsThreadAbortException()) return;

            exception = new LoggedExceptionWrapper(exception, new StackTrace(1, true));

            LogWithTelemetry(exception);
            LogWithElmah(exception);
            LogToFile(exception);
        }

        private static void LogWithTelemetry(Exception exception)
        {
            try 
            {
                TelemetryTransactionTrace.LogException(exception);
            }
            catch  {}
        }

        private static void LogWithElmah(Exception exception)
        {
            try
            {
                // ErrorSignal needs a current HttpContext; without one the error goes straight to
                // the default ELMAH log.
                if (HttpContext.Current != null)
                {
                    ErrorSignal.FromCurrentContext().Raise(exception);
                }
                else
                {
                    ErrorLog.GetDefault(null).Log(new Error(exception));
                }
            }
            catch { }
        }
        
        /// <summary>
        /// Forwards message, data, stack trace, help link and source to the wrapped exception, so
        /// sinks see the original details plus the logging call stack.
        /// </summary>
        private class LoggedExceptionWrapper : Exception
        {
            private readonly Exception _exception;
            private readonly StackTrace _stack;

            public LoggedExceptionWrapper(Exception exception, StackTrace stack)
            {
                _exception = exception;
                _stack = stack;
            }

            public override string Message => _exception.Message;

            public override IDictionary Data => _exception.Data;

            public override string StackTrace => _exception.StackTrace;

            public override string HelpLink
            {
                get
                {
                    return _exception.HelpLink;
                }
                set
                {
                    _exception.HelpLink = value;
                }
            }

            public override string Source
            {
                get
                {
                    return _exception.Source;
                }
                set
                {
                    _exception.Source = value;
                }
            }

            /// <summary>
            /// Returns the wrapped exception's base, so unwrapping skips this wrapper entirely.
            /// </summary>
            public override Exception GetBaseException()
            {
                return _exception.GetBaseException();
            }

            public override string ToString()
            {
                // Produces the original ToString output, a "--- Call Stack ---" line, then the
                // stack captured in Log.
                return _exception + Environment.NewLine + "--- Call Stack ---" + Environment.NewLine + _stack;
            }
        }

        /// <summary>
        /// Each call writes one file named by local time. Two calls in the same 100 ns tick append
        /// to the same file, and any I/O failure is swallowed.
        /// </summary>
        private static void LogToFile(Exception exception)
        {
            try {
                string directoryPath = ExceptionPaths.GetExceptionsLogDirectory();
                ExceptionPaths.EnsureDirectoryExists(directoryPath);

                string fileName = NewLogFileName();
                string filePath = Path.Combine(directoryPath, fileName);

                using(TextWriter writer = new StreamWriter(filePath, true)) {
                    WritePrologue(writer);
                    writer.WriteLine(exception.ToString());
                    WriteEpilogue(writer);
                }
            } catch { }
        }

        private static string NewLogFileName()
        {
            // Local time down to seven fractional second digits, so names sort in time order.
            return DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss.fffffff") + ".log";
        }

        private static void WritePrologue(TextWriter writer)
        {
            writer.WriteLine();
            // The header carries the virtual path and a timestamp to the second.
            writer.WriteLine("==== {0} {1} ====", HttpRuntime.AppDomainAppVirtualPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        private static void WriteEpilogue(TextWriter writer)
        {
            // The footer records the build version from Helper.VersionString.
            writer.WriteLine("==== Build: {0} ====", Helper.VersionString);
        }

        /// <summary>
        /// The subscription manager is flushed synchronously before the telemetry providers are
        /// disposed. Resetting the locator waits until the domain actually unloads.
        /// </summary>
        protected void Application_End(object sender, EventArgs e)
        {
            Locator.Resolve<ICatchupSubscriptionManager>().FlushSync();
            _tracerProvider?.Dispose();
            _meterProvider?.Dispose();
            AppDomain.CurrentDomain.DomainUnload += OnDomainUnload;
        }

        private void OnDomainUnload(object sender, EventArgs e)
        {
            // Unsubscribing first means the reset runs at most once per subscription.
            AppDomain.CurrentDomain.DomainUnload -= OnDomainUnload;
            Locator.Reset();
        }

        #endregion

        /// <summary>
        /// Registers the meta event helper, MetaStreamService and the catch-up subscription manager
        /// as singletons.
        /// </summary>
        internal class CatchupSubscriptionIoc : StructureMap.Registry
        {
            public CatchupSubscriptionIoc()
            {
                For<IMetaEventHelper>()
                    .Singleton()
                    .Use("ChooseMetaEventHelper", ChooseMetaEventHelper);

                For<MetaStreamService>()
                    .Singleton()
                    .Use<MetaStreamService>();

                For<ICatchupSubscriptionManager>()
                    .Singleton()
                    .Use<CatchupSubscriptionManager>();
            }

            /// <summary>
            /// FastOidMoments takes priority. Otherwise the UseRejiggeredAttributes setting,
            /// defaulting to true, picks the rejiggered helper, and false picks the legacy one.
            /// </summary>
            private static IMetaEventHelper ChooseMetaEventHelper(StructureMap.IContext ctx)
            {
                if (Meta.MetaConfiguration.FastOidMoments)
                {
                    return ctx.GetInstance<MetaEventHelper>();
                }
                var useRejiggeredAttributes = Configuration.GetBool("ElviRa.EventStore.MetaStream.UseRejiggeredAttributes", true);
                if (useRejiggeredAttributes)
                {
                    return ctx.GetInstance<RejiggeredMetaEventHelper>();
                }
                return ctx.GetInstance<LegacyMetaEventHelper>();
            }
        }

        /// <summary>
        /// Points MVC's dependency resolver at the shared container. It runs last in
        /// Application_Start, after subscriptions and events are wired.
        /// </summary>
        public void InitializeContainer()
        {
            DependencyResolver.SetResolver(new Controls.Menu.SmDependencyResolver(ElviRaResolver.Container));

        }
    }

    static class AreaHelper
    {
        /// <summary>
        /// Loads the area registration type by name and returns silently when the type cannot be
        /// found. A type that is not an AreaRegistration fails the cast.
        /// </summary>
        public static void RegisterArea(string areaRegistrationClassToken)
        {
            var areaType = Type.GetType(areaRegistrationClassToken);
            if(areaType == null) return;

            var area = (AreaRegistration) Activator.CreateInstance(areaType);
            var context = new AreaRegistrationContext(area.AreaName, RouteTable.Routes);

            // Restricts controller lookup to the area's namespace and its sub-namespaces.
            if (area.GetType().Namespace != null)
            {
                context.Namespaces.Add(area.GetType().Namespace + ".*");
            }

            area.RegisterArea(context);
        }
    }
}
