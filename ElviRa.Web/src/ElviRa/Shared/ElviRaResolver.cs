/*
 * Builds and owns the application's single StructureMap container, which maps each service
 * interface to its implementation, lifetime and construction rule. The constructor replaces the
 * static Container with a newly configured one, and the IResolver methods all resolve from that
 * static property. Factory lambdas registered in the constructor run lazily, on first resolution,
 * so settings such as feature visibility, authentication mode and HttpContext.Current are read at
 * that moment, not at startup. Two of those lambdas store the singletons they build in instance
 * fields, so that Dispose can flush the entity space manager and stop the event queue manager
 * before ejecting background threads and subscription listeners.
 */
using System;
using System.Collections.Generic;
using System.Web;
using StructureMap;
using StructureMap.Pipeline;
using ElviRa.Utility;
using ElviRa.AssetRepository.Bulk.YamlCommands;
using ElviRa.BlobStore;
using ElviRa.Config;
using ElviRa.Data;
using ElviRa.Data.Sql2k;
using ElviRa.Domain;
using ElviRa.Domain.Eventing;
using ElviRa.Domain.Ideas;
using ElviRa.Domain.Operations;
using ElviRa.EntityStorage;
using ElviRa.Eventing;
using ElviRa.EventStore.ActivityStreams;
using ElviRa.EventTracing;
using ElviRa.FilterableRepositories;
using ElviRa.Integrations.CommitStream;
using ElviRa.Integrations.DeliveryInsights;
using ElviRa.Localization;
using ElviRa.Licensing;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Models.Configuration;
using ElviRa.Profile;
using ElviRa.Security;
using ElviRa.ServiceLocator;
using ElviRa.SystemConfig;
using ElviRa.UnauthenticatedServices;
using ElviRa.ValidValues;
using ElviRa.Web.Config.Impl;
using ElviRa.Web;
using ElviRa.Web.Api.Bulk;
using ElviRa.Web.Config;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.Controls;
using ElviRa.Web.ControlManager;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Breadcrumbs;
using ElviRa.Web.DomainServices.CommitStream;
using ElviRa.Web.DomainServices.FieldOrder;
using ElviRa.Web.DomainServices.Reports;
using ElviRa.Web.DomainServices.ReleaseScheduling;
using ElviRa.Web.DomainServices.Roadmapping;
using ElviRa.Web.EventTracing;
using ElviRa.Web.Eventing;
using ElviRa.Web.Extensions;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Gadgets.TaskBoard;
using ElviRa.Web.Helpers;
using ElviRa.Web.IceNine;
using ElviRa.Web.Infrastructure.Composition;
using ElviRa.Web.Infrastructure.Messaging;
using ElviRa.Web.Integrations.DeliveryStream;
using ElviRa.Web.Util.Localization;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.MetaControllers.PredicateControllers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.TeamRoom;
using ElviRa.Web.MetaRender;
using ElviRa.Web.PlatformServices;
using ElviRa.Web.Reports.EpicBubbleChart;
using ElviRa.Web.Util;
using ElviRa.Web.Util.HelpLinkRepositories;
using ElviRa.Web.Util.HelpLinkResolvers;
using ElviRa.Web.WebRealtime;
using ElviRa.Web.Webhook;
using IHttpRequest = ElviRa.Web.IHttpRequest;
using Services = ElviRa.Services;
using ElviRa.Web.Visibility;
using ElviRa.Web.DataServices;
using ElviRa.DocumentStorage;

namespace ElviRa.Shared {

    /// <summary>
    /// Single wrapper over the static Container. Every instance configures and reads the same
    /// process-wide container, so building a second resolver re-initializes the container for the
    /// whole application.
    /// </summary>
    public sealed class ElviRaResolver : IResolver, IDisposable {

        /// <summary>The process-wide StructureMap container (StructureMap 4 has no ObjectFactory).</summary>
        public static IContainer Container { get; private set; } = new Container();

        /// <summary>
        /// Name of the IEntitySpace instance that the container builds from
        /// IEntitySpaceManager.GetSystemEntitySpace; pass it to Resolve&lt;IEntitySpace&gt;(name)
        /// to get that space.
        /// </summary>
        public const string SystemEntitySpaceKey = "SystemEntitySpace";

        /// <summary>
        /// Values read from the "SubscriptionProcessingMode" setting to choose which
        /// SubscriptionListener implementation the container builds.
        /// </summary>
        private enum ProcessingMode {
            // no subscriptions
            None,
            /// <summary>
            /// Not matched by its own case below; it falls into the switch's default branch, which
            /// builds LegacySubscriptionListener.
            /// </summary>
            Legacy,
            /// <summary>
            /// Default used when the setting gives no value; builds
            /// BackgroundThreadSubscriptionListener.
            /// </summary>
            BackgroundThread
        }

        /// <summary>
        /// Set only when the IEntitySpaceManager singleton is first built by its factory lambda;
        /// null until then. Dispose flushes it only if it was built.
        /// </summary>
        private ElviRa.Web.Util.EntitySpaceManager _entytSpaceManager;
        /// <summary>
        /// Set only when the IEventQueue singleton is first built, to the manager that started that
        /// queue. Dispose stops it only if the queue was built.
        /// </summary>
        private ElviRa.Web.Eventing.IEventQueueManager _eventQueueManager;

        /// <summary>
        /// This constructor uses the default container (i.e. a singleton).
        /// </summary>
        public ElviRaResolver() {
            // All registrations happen inside this single configuration. Where a plugin type is
            // given Use more than once, the later registration becomes the default, which is why
            // IceNineDependencies runs last.
            Container = new Container(config =>
            {
                // Convention scanning runs before the explicit registrations below, so an explicit
                // Use for the same plugin type replaces the scanned default.
                config.Scan(scanner =>
                {
                    // Maps an interface IFoo to a concrete Foo found in the scanned assembly when
                    // no explicit registration says otherwise.
                    scanner.WithDefaultConventions();
                    // Scans the assembly that makes this call, so types in other assemblies are
                    // picked up only through the registries and explicit registrations.
                    scanner.TheCallingAssembly();
                    // Each IMetaController is registered under its class name, so
                    // Resolve<IMetaController>("SomeController") returns the class named
                    // SomeController.
                    scanner.AddAllTypesOf<IMetaController>().NameBy(x => x.Name);
                    // Adds every implementation of the open generic IFactory<,> and IMatchA<>,
                    // making them available through ResolveAll and GetAllPossible.
                    scanner.AddAllTypesOf(typeof(IFactory<,>));
                    scanner.AddAllTypesOf(typeof(IMatchA<>));
                    // Registers each class that closes IBuildAViewModel<> or IBuildAViewModel<,>
                    // against that closed interface, so a builder is resolved by the model types
                    // it handles.
                    scanner.ConnectImplementationsToTypesClosing(typeof(ElviRa.Web.ModelBuilders.IBuildAViewModel<>));
                    scanner.ConnectImplementationsToTypesClosing(typeof(ElviRa.Web.ModelBuilders.IBuildAViewModel<,>));
                    ModuleScanningSingletonConvention.ScanForModules(scanner);
                    scanner.AddAllTypesOf<ElviRa.AssetRepository.Bulk.YamlCommands.IYamlCommand>();
                });

                // Gives IMatchA<IAttributeDefinition> a default of its own; the scan above only
                // adds instances of IMatchA<> without naming a default.
                config.For<IMatchA<IAttributeDefinition>>()
                    .Use(ctx => new BubbleChartAxisCriteria());

                config.IncludeRegistry<WebhookRegistry>();
                config.IncludeRegistry<ConfigRegistry>();
                config.IncludeRegistry<ModelRegistry>();
                config.IncludeRegistry<VisibilityRegistry>();
                config.IncludeRegistry<AnalyticsIocRegistry>();
                config.IncludeRegistry<ExpressionEmailRegistry>();
                config.IncludeRegistry<FieldOrderRegistry>();
                config.IncludeRegistry<SecurityRegistry>();
                config.IncludeRegistry<DeliveryStreamRegistry>();
                config.IncludeRegistry<ElviRa.Web.Runtime.RuntimeRegistry>();
                config.IncludeRegistry<RoadmappingRegistry>();
                config.IncludeRegistry<BulkRegistry>();
                config.IncludeRegistry<MessagingRegistry>();
                config.IncludeRegistry<Global.CatchupSubscriptionIoc>();
                // The container hands back this resolver for IResolver, so resolved objects reach
                // the same static Container through it.
                config.For<IResolver>().Use(this);
                // One signing key for the process; every authenticator built below reads
                // AppSigningKey from it.
                config.For<IAppSigningKey>().Singleton().Use<AppSigningKey>();
                // Hybrid scope: one V1HttpRequest per HTTP request when an HttpContext exists,
                // otherwise one per thread.
                config.For<IHttpRequest>().HybridHttpOrThreadLocalScoped().Use<V1HttpRequest>();
                config.For<IAssetIconService>().Use<AssetIconService>();
                config.For<IApplicationSettings>().Singleton().Use<FileBackedApplicationSettings>();
                config.For<ITagApiService>().HttpContextScoped().Use<TagApiService>();
                config.For<ICurrentLicense>().Use<CurrentLicense>();
                // AlwaysUnique: every resolution creates a new data store, even twice within one
                // object graph. Each is made by the singleton DataStoreFactory registered next.
                config.For<IDataStore>().AlwaysUnique().Use(ctx => ctx.GetInstance<DataStoreFactory>().Create());
                // The connection string comes from IApplicationSettings, which is read only when
                // the factory singleton is first built, not when the container is configured.
                config.For<DataStoreFactory>().Singleton().Use<DataStoreFactory>().Ctor<string>().Is(ctx => ctx.GetInstance<IApplicationSettings>().ConnectionString());
                // share instance of datastore factory to provide a ILocatorFor<IDataStore> for relational services.
                config.Forward<DataStoreFactory, ILocatorFor<IDataStore>>();
                // With no lifecycle named, registrations such as this one are transient: a new
                // instance for each resolution.
                config.For<IActivityStreamService>().Use<ActivityStreamService>();
                config.For<IWebRequestService>().HttpContextScoped().Use<WebRequestService>();
                // Each event source is a process-wide singleton; EventQueueEventSource is injected
                // into the EventQueue built further down.
                config.For<WebRequestEventSource>().Singleton().Use<WebRequestEventSource>();
                config.For<MetaStreamSubscriptionEventSource>().Singleton().Use<MetaStreamSubscriptionEventSource>();
                config.For<SchedulingEventSource>().Singleton().Use<SchedulingEventSource>();
                config.For<WsjfEventSource>().Singleton().Use<WsjfEventSource>();
                config.For<GadgetEventSource>().Singleton().Use<GadgetEventSource>();
                config.For<RankEventSource>().Singleton().Use<RankEventSource>();
                config.For<BudgetEventSource>().Singleton().Use<BudgetEventSource>();
                config.For<EventQueueEventSource>().Singleton().Use<EventQueueEventSource>();
                // IEffectiveAssetStateService is needed in StoryStatusMoverFacile which do not participate in the container.
                config.Policies.FillAllPropertiesOfType<IEffectiveAssetStateService>().Use<EffectiveAssetStateService>();
                config.For<IProvideValidValues>().Use<ValidValueService>();
                // Add registers extra instances without making either one the default; the
                // IValidValueStrategies factory below resolves both concrete types directly.
                config.For<IValidValueStrategy>().Add<TeamValidValueStrategy>();
                config.For<IValidValueStrategy>().Add<SchemeValidValueStrategy>();
                // Transient, so the "TeamWorkspaces" visibility is checked again on every
                // resolution. When it is visible the collection holds the team strategy, then the
                // scheme strategy. When it is not, only the scheme strategy.
                config.For<IValidValueStrategies>()
                    .Use("IValidValueStrategies", ctx =>
                    {
                        if (VisibilityExtensions.IsFeatureVisible("TeamWorkspaces"))
                        {
                            return new ValidValueStrategies()
                            {
                                ctx.GetInstance<TeamValidValueStrategy>()
                                , ctx.GetInstance<SchemeValidValueStrategy>()
                            };

                        }

                        return new ValidValueStrategies
                        {
                            ctx.GetInstance<SchemeValidValueStrategy>()
                        };
                    });

                config.For<IMetaPublisher>().Singleton().Use<MetaPublisher>();
                config.For<IRequiredAttributeDefinitionService>().Use<PersistingRequiredAttributeDefinitionService>();

                // Transient lambda that returns the same static MetaModelHelper.Default on each
                // call, so every consumer shares one meta model.
                config.For<IMetaModel>().Use(ctx => ElviRa.Domain.MetaModelHelper.Default);

                // Singleton, so CreateAuthenticator chooses the authentication mode once, on first
                // resolution. A later change to the security settings has no effect until a new
                // container is built.
                config.For<IAuthenticator>().Singleton().Use("CreateAuthenticator", CreateAuthenticator);
                // Registered apart from IAuthenticator, so DelegatedAuthenticator can be injected
                // directly even when the IAuthenticator default is another type. It uses the same
                // store, name, key and TimeSpan.MaxValue arguments.
                config.For<DelegatedAuthenticator>().Singleton().Use(ctx =>
                new DelegatedAuthenticator(
                    ctx.GetInstance<ILocatorFor<IDataStore>>(),
                    "ElviRa.Web.Authenticator",
                    ctx.GetInstance<IAppSigningKey>().AppSigningKey,
                    TimeSpan.MaxValue));

                config.For<IMemberAccountTracker>().Singleton().Use<MemberAccountTracker>();
                config.For<IEffortTrackingSettingManager>().Singleton().Use<EffortTrackingSettingManager>();
                config.For<IGoalStyleSettingManager>().Singleton().Use<GoalStyleSettingManager>();
                // One WebLocalizer; the two Forward calls make ILocalizer and IRefreshingLocalizer
                // return that same instance rather than new ones.
                config.For<WebLocalizer>().Singleton().Use<WebLocalizer>();
                config.Forward<WebLocalizer, ILocalizer>();
                config.Forward<WebLocalizer, IRefreshingLocalizer>();
                config.For<IEventQueueProcessor>().Use<BlockingQueueProcessor>();
                config.For<IExceptionLogger>().Use<ExceptionLogger>();
                // The event describer gets the plain MessageReformatter, while the SMTP formatter
                // registered further down gets EmailMessageReformatter.
                config.For<IEventOccurrenceDescriber>()
                    .Use<EventOccurrenceDescriber>()
                    .Ctor<IMessageReformatter>()
                    .Is<MessageReformatter>();
                // Transient, so the EventQueue factory below gets its own manager instance and
                // keeps it in _eventQueueManager.
                config.For<IEventQueueManager>().Use<EventQueueManager>();
                // Singleton factory with a side effect: building the queue also starts a manager
                // on it and records that manager for Dispose. The queue starts processing only
                // once something first resolves IEventQueue.
                config.For<IEventQueue>().Singleton().Use("EventQueue", ctx =>
                {
                    EventQueue eventQueue = new EventQueue(ctx.GetInstance<EventQueueEventSource>());
                    _eventQueueManager = ctx.GetInstance<IEventQueueManager>();
                    _eventQueueManager.Start(eventQueue);
                    return eventQueue;
                });

                config.For<IDomainEvents>().Singleton().Use<DomainEvents>();
                // Singleton, so the listener type is fixed on first resolution. RunSilent always
                // gives the no-op listener. Otherwise the setting decides: None gives NoOp,
                // BackgroundThread or an absent setting gives BackgroundThread, and Legacy reaches
                // the default branch.
                config.For<SubscriptionListener>().Singleton().Use<SubscriptionListener>("SubscriptionListener", ctx =>
                {
                    if (AppSettings.RunSilent)
                        return ctx.GetInstance<NoOpSubscriptionListener>();

                    ProcessingMode mode = ElviRa.Utility.Configuration.GetEnum<ProcessingMode>(
                        "SubscriptionProcessingMode", ProcessingMode.BackgroundThread);
                    switch (mode) {
                        case ProcessingMode.None:
                            return ctx.GetInstance<NoOpSubscriptionListener>();

                        case ProcessingMode.BackgroundThread:
                            return ctx.GetInstance<BackgroundThreadSubscriptionListener>();

                        default:
                            return ctx.GetInstance<LegacySubscriptionListener>();
                    }
                });

                // One Services per request or thread. It is forwarded to several interfaces, and
                // to IModifySystemConfig further down, so within a request they all share that one
                // instance and its state.
                config.For<Services>().HybridHttpOrThreadLocalScoped().Use<Services>();
                config.Forward<Services, ISecurityProvider>();
                config.Forward<Services, IServices>();
                config.Forward<Services, IAssetSaver>();
                config.Forward<Services, IServicesOperationExecutor>();

                // Per request or thread, so privileges are worked out once per request and not
                // shared across users.
                config.For<ICurrentMemberPrivileges>()
                    .HybridHttpOrThreadLocalScoped()
                    .Use<CurrentMemberPrivileges>();

                config.For<IMetaModelTester>().Use<MetaModelTester>();

                // The factory both builds the singleton from the physical path of "Entities" and
                // records it in _entytSpaceManager, so Dispose can flush it.
                config.For<IEntitySpaceManager>()
                    .Singleton()
                    .Use("EntitySpaceManager", ctx => _entytSpaceManager = new EntitySpaceManager(
                            ctx.GetInstance<IWebApplicationConfiguration>().GetPhysicalPathOf("Entities")));

                config.For<ICapacityLevelManager>().Singleton().Use<CapacityLevelManager>();

                // Named singleton that asks the manager for the system entity space. It is fetched
                // with SystemEntitySpaceKey and is not the unnamed default.
                config.For<IEntitySpace>()
                    .Singleton()
                    .AddInstances(expression => expression
                        .ConstructedBy(ctx => ctx
                            .GetInstance<IEntitySpaceManager>()
                            .GetSystemEntitySpace())
                        .Named(SystemEntitySpaceKey));

                config.For<ISkin>().Singleton().Use("ResolveSkin", ResolveSkin);

                config.Forward<Services, IModifySystemConfig>();

                // Decided once: a hosted environment gets the null builder, and any other
                // environment gets CryptoTransformBuilder. The IEnvironment singleton registered
                // further down makes this choice.
                config.For<ICryptoTransformBuilder>().Singleton().Use(ctx =>
                    ctx.GetInstance<IEnvironment>().IsHosted
                        ? (ICryptoTransformBuilder) new NullCryptoTransfomBuilder()
                        : ctx.GetInstance<CryptoTransformBuilder>());

                // Loader is a singleton, but ISystemConfigData is transient, so each resolution
                // calls Get() on the same loader.
                config.For<SystemConfigLoader>().Singleton();
                config.For<ISystemConfigData>().Use(ctx => ctx.GetInstance<SystemConfigLoader>().Get());

                // The default IMetaModel instance also serves as ITimeProvider.
                config.Forward<IMetaModel, ITimeProvider>();
                config.For<IConfigWriter>().Use<SystemConfigWriter>();
                config.For<IConfigReader>().Use<SystemConfigReader>();

                // Ideas and system configuration are re-read through IConfigReader once per
                // request or thread, while SmtpConfiguration is read once for the process.
                config.For<IdeasConfig>().HybridHttpOrThreadLocalScoped().Use(ctx => new IdeasConfig().ReadFrom(ctx.GetInstance<IConfigReader>()));
                config.For<ElviRa.Web.Config.SystemConfiguration>().HybridHttpOrThreadLocalScoped().Use(ctx => new ElviRa.Web.Config.SystemConfiguration().ReadFrom(ctx.GetInstance<IConfigReader>()));
                config.For<SmtpConfiguration>().Singleton().Use(ctx => new SmtpConfiguration().ReadFrom(ctx.GetInstance<IConfigReader>()));
                config.For<ISmtpClientFactory>().Use<SmtpClientFactory>();
                // Unlike the lambda registrations, this RunSilent check runs while the container
                // is being configured, so the gateway type is fixed for this container's lifetime.
                if (AppSettings.RunSilent)
                    config.For<ISmtpGateway>().Use<NoopSmtpGateway>();
                else
                    config.For<ISmtpGateway>().Use<SmtpGateway>();

                config.For<AgilitySyncConfiguration>().Singleton().Use(ctx => new AgilitySyncConfiguration().ReadFrom(ctx.GetInstance<IConfigReader>()));
                config.For<INotificationService>().Singleton().Use<NotificationService>();
                config.For<IMetadata>().Singleton().Use<Metadata>();
                config.For<IQueryFactory>().Singleton().Use<QueryFactory>();
                config.For<IMessageReceiptGenerator>().Singleton().Use<MessageReceiptGenerator>();

                // Email formatting uses EmailMessageReformatter in place of the MessageReformatter
                // given to the event describer.
                config.For<ISmtpMessageFormatter>().Use<SmtpMessageFormatter>().Ctor<IMessageReformatter>().Is<EmailMessageReformatter>();
                // Both interfaces map to WebApplicationConfiguration, but as two separate
                // transient registrations, so they never share an instance.
                config.For<IWebApplicationConfiguration>().Use<WebApplicationConfiguration>();
                config.For<IWebApplicationProperties>().Use<WebApplicationConfiguration>();
                // ILocalizerResolver follows ILocalizer, so it also ends at the WebLocalizer
                // singleton.
                config.Forward<ILocalizer, ILocalizerResolver>();

                // Built from the request's IServices, which is the shared Services instance,
                // together with the default meta model.
                config.For<IRepository>().HybridHttpOrThreadLocalScoped().Use(ctx => new Repository(ctx.GetInstance<IServices>(), ctx.GetInstance<IMetaModel>()));
                config.For<IModelConfiguration>().HybridHttpOrThreadLocalScoped().Use<ModelConfiguration>();
                config.For<IOidBuilder>().Singleton().Use(ctx => new OidBuilder(ctx.GetInstance<IMetaModel>()));
                config.For<IDocumentTagger>().HybridHttpOrThreadLocalScoped().Use<DocumentTagger>();
                // Open generic: each closed MemoizedCalculator<T> is cached once per request or
                // thread, so memoized results do not outlive the request.
                config.For(typeof(MemoizedCalculator<>)).HybridHttpOrThreadLocalScoped();
                // Always the static UIFactory.Default; the forwards below expose that same object
                // through four more interfaces.
                config.For<UIFactory>().Use(() => UIFactory.Default);
                config.Forward<UIFactory, IUIFactory>();
                config.Forward<UIFactory, IDependencyInjector>();
                config.Forward<UIFactory, IUIFactoryProcessor>();
                config.Forward<UIFactory, IEntityControllerFactory>();

                config.For<IScriptSite>().HybridHttpOrThreadLocalScoped().Use<ScriptSite>();
                // Resolvable only during a request whose HttpContext.Items holds the current
                // BasePage under "Page". Outside such a request the cast or the member access
                // fails.
                config.For<HeadControl>().Use(() => ((BasePage)HttpContext.Current.Items["Page"]).Head);

                config.For<FilterManager>().Singleton().Use<FilterManager>();
                // One FilterMetaFactory per HTTP request. IFilterMeta and IFilterManager both come
                // from its GetInstance, and IFilterManager casts the result, so that object must
                // implement IFilterManager.
                config.For<IFilterMetaFactory>().HttpContextScoped().Use<FilterMetaFactory>();
                config.For<IFilterMeta>().Use(ctx => ctx.GetInstance<IFilterMetaFactory>().GetInstance(ctx));
                config.For<IFilterManager>().Use(ctx => (IFilterManager)ctx.GetInstance<IFilterMetaFactory>().GetInstance(ctx));

                // The three retriever interfaces resolve through IFilterManager, so they also come
                // from the request's FilterMetaFactory.
                config.Forward<IFilterManager, IQueryModifierRetriever>();
                config.Forward<IFilterManager, IFilterApplicatorRetriever>();
                config.Forward<IFilterManager, IFilterItemRetriever>();

                config.For<IPredicateEvaluator>()
                    .Singleton()
                    .Use<PredicateEvaluator>();

                config.For<ISearchTabBuilder>().Use<SearchTabBuilder>();
                config.For<ISearchTabVisibiltyService>().Use<SearchTabVisibiltyService>();

                // Singleton whose "strategies" argument is fixed at first build. The team edition
                // admin strategy comes first and the default help repository second.
                config.For<IHelpPathService>()
                    .Singleton()
                    .Use<GlobalHelpPathService>()
                    .Ctor<IEnumerable<IHelpContentResolver>>("strategies")
                    .Is(ctx => new IHelpContentResolver[] {
                        new TeamEditionAdminHelpContentStrategy(LicensingSettings.LicenseManager),
                        new HelpContentRepositoryStrategy(new HelpContentRepository(new RemotePageHelpContentData()), "Default")
                    });
                config.For<IVideoPathService>().Singleton().Use<GlobalVideoPathService>();
                config.For<AssetPaths>().Singleton();
                config.For<ILegacyDetailPageUrlResolver>().Use<LegacyDetailPageUrlResolver>();
                config.For<IUrlResolver>().Use<UrlResolver>();

                // Per-request metrics live for one HTTP request, while the environment,
                // remote-feature and guidance instrumentation are shared process-wide.
                config.For<UserMetricsPerRequestInstrumentation>().HttpContextScoped();
                config.For<UserMetricsPerEnvironmentInstrumentation>().Singleton();
                config.For<RemoteFeaturesInstrumentation>().Singleton();
                config.For<FeatureGuidanceInstrumentation>().Singleton();
                // One ServicesFrontEnd per request or thread, exposed as IDataRetriever and
                // IFetchAttributeBag.
                config.For<ServicesFrontEnd>().HybridHttpOrThreadLocalScoped();
                config.Forward<ServicesFrontEnd, IDataRetriever>();
                config.Forward<ServicesFrontEnd, IFetchAttributeBag>();

                // Chosen on each resolution: inside an HTTP request it returns the request's
                // IDataRetriever (ServicesFrontEnd); with no HttpContext, such as on background
                // threads, it returns BackdoorServices.
                config.For<IRetrieveData>().Use<IRetrieveData>("IRetrieveData", ctx =>
                {
                    if (HttpContext.Current != null)
                        return ctx.GetInstance<IDataRetriever>();
                    return ctx.GetInstance<BackdoorServices>();
                });

                config.For<ControlDefinitions>().Use<ControlManagerProfileReader>();
                config.For<IControlManager>().Singleton().Use<ControlManager>();
                config.For<ITextLinkBuilder>().Use<TextLink>();

                config.For<IIdeaUserInfoResolver>().HybridHttpOrThreadLocalScoped().Use<IdeaUserInfoResolver>();
                config.For<IUpdaterSite>().HybridHttpOrThreadLocalScoped().Use<UpdaterSite>();
                config.For<IRoom>().HybridHttpOrThreadLocalScoped().Use<Room>();
                config.For<IBlobStore>().Use<RelationalBlobStore>();

                // Two board color services are added side by side with no default, so callers get
                // them through ResolveAll or GetAllPossible.
                config.For<IBoardColorService>().Add<TaskBoardColorService>();
                config.For<IBoardColorService>().Add<TestBoardColorService>();
                config.For<IRetrieveStoryBoardService>().Add<RetrieveStoryBoardService>();
                config.ForTeamRoom<IStoryBoardService, StoryBoardServiceForTeamRoom, StoryBoardServiceForScope>();
                config.ForTeamRoom<ITaskBoardService, TaskBoardForTeamRoom, TaskBoardForScope>();
                config.ForTeamRoom<ITestBoardService, TestBoardForTeamRoom, TestBoardForScope>();

                config.For<IBoardConfigService>().Singleton().Use<BoardConfigService>();
                config.For<IUrlHelper>().HybridHttpOrThreadLocalScoped().Use<UrlHelperWrapper>();
                // Returns UrlContext.Current each time it is resolved, so the value reflects the
                // context current at that moment.
                config.For<IUrlContext>().Use(ctx => UrlContext.Current);

                config.For<IBlockingIssuesIndicator>().HybridHttpOrThreadLocalScoped().Use<BlockingIssuesIndicator>();
                config.For<IBlockingIssuesLinkDecorator>().HybridHttpOrThreadLocalScoped().Use<BlockingIssuesLinkDecorator>();

                config.For<IAssetRecoveryService>().Use<AssetRecoveryService>();
                config.For<ElviRa.Web.DomainServices.ProjectDependencies.IProjectDependenciesDataService>().Use<ElviRa.Web.DomainServices.ProjectDependencies.ProjectDependenciesDataService>();
                config.For<ElviRa.Web.DomainServices.ProjectDependencies.IProjectDependenciesQueryService>().Use<ElviRa.Web.DomainServices.ProjectDependencies.ProjectDependenciesQueryService>();
                config.For<IImageProcessor>().Singleton().Use<ImageProcessor>();
                // Registers the existing Instance object, so every resolution returns that same
                // resolver.
                config.For<IExpressionMvcRouteResolver>().Use(ExpressionMvcRouteResolver.Instance);
                config.For<IPasswordResetService>().Use<PasswordResetService>();
                config.For<ISendPredefinedSmtpMessage>().Use<SendPredefinedSmtpMessage>();

                // Added for Account Registration services
                config.For<ILoginGetService>().Use<LoginGetService>();
                config.For<ILoginUpdateService>().Use<LoginUpdateService>();
                config.For<IPendingMemberService>().Use<PendingMemberService>();
                config.For<IInvitationService>().Use<EmailInvitationService>();
                config.For<IReleaseSchedulingService>().Use<ReleaseSchedulingService>();
                config.For<ITeamReleaseSchedulingService>().Use<TeamReleaseSchedulingService>();
                config.For<ITimeZoneProvider>().Singleton().Use<MetaTimeZoneProvider>();
                // Each renderer is a named instance, looked up by Resolve<IRenderer>(name).
                // PageRenderer serves four names and ActionMenuRenderer two. Because each line
                // uses Use, the last one, NewDashboardEntityRenderer, becomes the unnamed default.
                config.For<IRenderer>().Use<IceNineEntityRenderer>().Named("IceNineEntityRenderer");
                config.For<IRenderer>().Use<ReportOverviewRenderer>().Named("ReportOverviewRenderer");
                config.For<IRenderer>().Use<IterationBucketRenderer>().Named("IterationBucketRenderer");
                config.For<IRenderer>().Use<GadgetPortalRenderer>().Named("GadgetPortalRenderer");
                config.For<IRenderer>().Use<GadgetPortalLayoutRenderer>().Named("GadgetPortalLayoutRenderer");
                config.For<IRenderer>().Use<DefaultPageLayoutRenderer>().Named("DefaultPageLayoutRenderer");
                config.For<IRenderer>().Use<BarePageLayoutRenderer>().Named("BarePageLayoutRenderer");
                config.For<IRenderer>().Use<AutoPostingFilterItemRenderer>().Named("AutoPostingFilterItemRenderer");
                config.For<IRenderer>().Use<AddSubscriptionGadgetRenderer>().Named("AddSubscriptionGadgetRenderer");
                config.For<IRenderer>().Use<EditSubscriptionGadgetRenderer>().Named("EditSubscriptionGadgetRenderer");
                config.For<IRenderer>().Use<ConfigureSMTPRenderer>().Named("ConfigureSMTPRenderer");
                config.For<IRenderer>().Use<ConfigureInnovationsRenderer>().Named("ConfigureInnovationsRenderer");
                config.For<IRenderer>().Use<ConfigureIdeasSiteDesignRenderer>().Named("ConfigureIdeasSiteDesignRenderer");
                config.For<IRenderer>().Use<ConfigureIdeasSiteDesignHeaderRenderer>().Named("ConfigureIdeasSiteDesignHeaderRenderer");
                config.For<IRenderer>().Use<ConfigureIdeasSiteDesignFooterRenderer>().Named("ConfigureIdeasSiteDesignFooterRenderer");
                config.For<IRenderer>().Use<ConfigureIdeasConfirmationEmailRenderer>().Named("ConfigureIdeasConfirmationEmailRenderer");
                config.For<IRenderer>().Use<ConfigureIdeasForgotPasswordEmailRenderer>().Named("ConfigureIdeasForgotPasswordEmailRenderer");
                config.For<IRenderer>().Use<ConfigureIdeasSmtpConfigRenderer>().Named("ConfigureIdeasSmtpConfigRenderer");
                config.For<IRenderer>().Use<ConfigureIdeasSecurityRenderer>().Named("ConfigureIdeasSecurityRenderer");
                config.For<IRenderer>().Use<ConfigureQuickActionsRenderer>().Named("ConfigureQuickActionsRenderer");
                config.For<IRenderer>().Use<FloatEntityPageRenderer>().Named("FloatEntityPageRenderer");
                config.For<IRenderer>().Use<MultiValueRepeaterRenderer>().Named("MultiValueRepeaterRenderer");
                config.For<IRenderer>().Use<PageRenderer>().Named("WidgetPageRenderer");
                config.For<IRenderer>().Use<PageRenderer>().Named("EntityPageRenderer");
                config.For<IRenderer>().Use<PageRenderer>().Named("ReportWidgetPageRenderer");
                config.For<IRenderer>().Use<PageRenderer>().Named("ReportEntityPageRenderer");
                config.For<IRenderer>().Use<ActionMenuRenderer>().Named("ReportActionMenuRenderer");
                config.For<IRenderer>().Use<ActionMenuRenderer>().Named("ActionMenuRenderer");
                config.For<IRenderer>().Use<NewReportEntityRenderer>().Named("NewReportEntityRenderer");
                config.For<IRenderer>().Use<NewDashboardEntityRenderer>().Named("NewDashboardEntityRenderer");
                config.For<ElviRa.Web.IJsonSerializer>().Use<V1JsonSerializer>();
                config.For<ElviRa.Web.IJsonSerializer>().Use<V1JsonSerializer>();
                config.For<IFieldOrderService>().Use<FieldOrderService>();
                config.For<IGrantService>().Use<GrantService>();
                config.For<IFindReportQueries>().Use<DefaultReportQueryFinder>();
                config.For<IReportQueryModelBuilder>().Use<ReportQueryModelBuilder>();
                config.For<IReportFilterStore>().Use<ReportFilterStore>();
                config.For<IProvideConfigurationData>().Use<ConfigurationDataProvider>();
                config.For<IProvideValueFilters>().Use<ValueFiltersProvider>();
                config.For<IEndowObjects>().Use<EndowWithService>();

                config.For<ICommitStreamConfigStorage>().Use<CommitStreamConfigStorage>();
                config.For<IDeliveryInsightsConfigStorage>().Use<DeliveryInsightsConfigStorage>();
                config.For<ICommitStreamServices>().Use<CommitStreamServices>();

                config.For<ILocalizationOverrideService>().Use<LocalizationOverrideService>();
                config.For<IReportService>().Use<ReportService>();
                config.For<IMenuOptionRepository>().HybridHttpOrThreadLocalScoped().Use<MenuOptionRepository>();
                // The team room and planning room services receive the UserProfile as their
                // IProfile constructor argument and live for one HTTP request.
                config.For<ITeamRoomService>()
                    .HttpContextScoped()
                    .Use<TeamRoomService>()
                    .Ctor<IProfile>().Is(ctx => ctx.GetInstance<UserProfile>());
                config.For<IPlanningRoomService>()
                    .HttpContextScoped()
                    .Use<PlanningRoomService>()
                    .Ctor<IProfile>().Is(ctx => ctx.GetInstance<UserProfile>());
                config.For<IUserSettingsService>().HttpContextScoped().Use<UserSettingsService>();
                config.For<IAssetSubscriptionStore>().HttpContextScoped().Use<AssetSubscriptionStore>();
                // Included here rather than with the other registries at the top, so registrations
                // below this line replace its defaults for the same plugin types, while those
                // above are replaced by it.
                config.IncludeRegistry<CompositionRegistry>();

                config.For<IAssetEventHandlerRegistry>().Singleton().Use<AssetEventHandlerRegistry>();
                config.For<IBuildAssetEvents>().Use<AssetEventBuilder>();
                // Singleton environment consulted once when the crypto transform builder is first
                // built.
                config.For<IEnvironment>().Singleton().Use<ElviRa.Web.Config.Impl.Environment>();

                config.For<IResolveEpicTreeGadgetPath>().Use<ResolveEpicTreeGadgetPath>();
                // Fixed list of attribute paths passed to each new instance; the list is rebuilt
                // on every resolution.
                config.For<IRetrieveAccessRestrictedEnabledAttributes>().Use(ctx => new RetrieveAccessRestrictedEnabledAttributes(new List<string>() {
                    "Epic.Super"
                    , "Epic.SuperAndUp[-Super]"
                    , "Story.Super"
                    , "Defect.Super"
                    , "TestSet.Super"
                }));

                config.For<IAncestryLinkFactory>().Singleton().Use<AncestryLinkFactory>();
                config.For<IBuildAppChromeViewModel>().Use<AppChromeBuilder>();

                // Open generic default: any ILocatorFor<T> resolves to LocatorFor<T>.
                // ILocatorFor<IDataStore> also has its own forward to DataStoreFactory further up.
                config.For(typeof(ILocatorFor<>)).Use(typeof(LocatorFor<>));
                config.For<IGetDisplayName>().Use<DisplayNameGetter>();
                config.For<IYamlCommandFactory>().Use<YamlCommandFactory>();
                config.For<IImportantEnforcementService>().Use<ImportantEnforcementService>();
                // Per request or thread, the toggles come from FeatureTogglesManager.GetInstance,
                // called with the build context.
                config.For<FeatureToggles>().HybridHttpOrThreadLocalScoped().Use("FeatureTogglesManager.GetInstance", FeatureTogglesManager.GetInstance);
                config.For<IWebhookProbationTracker>()
                    .Singleton()
                    .Use<WebhookProbationTracker>();

                config.For<IAppShellConfigProvider>().Use<AppShellConfigProvider>();

                config.For<IFieldVisiblityActivityLogger>()
                    .Singleton()
                    .Use<FieldVisiblityActivityLogger>();

                // StreamBatch receives the default meta model as its INameResolver constructor
                // argument.
                config.For<StreamBatch>()
                    .Use<StreamBatch>()
                    .Ctor<INameResolver>().Is(ctx => ctx.GetInstance<IMetaModel>());

                config.For<IProjectWorkspaceAssetsService>().Use<ProjectWorkspaceAssetsService>();

                // One HttpClient for the whole process, created on first resolution.
                config.For<System.Net.Http.HttpClient>().Singleton().Use(ctx => new System.Net.Http.HttpClient());
                config.For<ElviRa.Web.PlatformServices.PlatformProxyService.HttpClient>()
                    .Singleton()
                    .Use<ElviRa.Web.PlatformServices.PlatformProxyService.HttpClient>();
                // Singleton proxy whose constructor gets settings-based options, the proxy's own
                // HttpClient as its HttpMessageInvoker, and ResolvingServiceMap as its service
                // map.
                config.For<PlatformProxyService>()
                    .Singleton()
                    .Use<PlatformProxyService>()
                    .Ctor<PlatformOptions>().Is<AppSettingsPlatformOptions>()
                    .Ctor<System.Net.Http.HttpMessageInvoker>().Is<ElviRa.Web.PlatformServices.PlatformProxyService.HttpClient>()
                    .Ctor<IServiceMap>().Is<ResolvingServiceMap>();

                // Registered just before IceNineDependencies, whose registrations come last and so
                // win for any plugin type they share with this block.
                config.For<IBannerMessageService>().Use<BannerMessageService>();
                // Explicit last overrides of anything above
                IceNineDependencies.Register(config);
            });
        }

        /// <summary>
        /// Called on the first ISkin resolution only, since that registration is a singleton; it
        /// reads Global.StaticPath and Global.SvgBundle at that time.
        /// </summary>
        private static ISkin ResolveSkin(IContext ctx) {
            return new Skin(Global.StaticPath, Global.SvgBundle);
        }

        /// <summary>
        /// Checks the modes in order: integrated or federated auth first, then delegated, then
        /// relational as the fallback. If integrated and delegated are both on, the Windows
        /// authenticator wins. All three get the same data store locator, name, signing key and
        /// TimeSpan.MaxValue.
        /// </summary>
        private static IAuthenticator CreateAuthenticator(IContext ctx) {
            var dataStore = ctx.GetInstance<ILocatorFor<IDataStore>>();
            var appSigningKey = ctx.GetInstance<IAppSigningKey>();
            if (ElviRa.Web.Security.IsIntegratedAuth || ElviRa.Web.Security.IsFederatedAuthModuleEnabled) {
                return new WindowsIntegratedAuthenticator(
                dataStore,
                "ElviRa.Web.Authenticator",
                appSigningKey.AppSigningKey,
                TimeSpan.MaxValue);
            }

            if (ElviRa.Web.Security.IsDelegatedAuth) {
                return new DelegatedAuthenticator(
                    dataStore,
                    "ElviRa.Web.Authenticator",
                    appSigningKey.AppSigningKey,
                TimeSpan.MaxValue);
            }

            return new RelationalAuthenticator(
                dataStore,
                "ElviRa.Web.Authenticator",
                appSigningKey.AppSigningKey,
                TimeSpan.MaxValue);
        }

        #region IResolver

        /// <summary>
        /// Resolves by runtime type and then casts, so a type not assignable to T raises an
        /// InvalidCastException.
        /// </summary>
        public T Resolve<T>(Type type) where T : class {
            return (T)Container.GetInstance(type);
        }

        public T Resolve<T>() where T : class {
            return Container.GetInstance<T>();
        }

        /// <summary>
        /// Returns the instance registered under that name, such as a renderer name or
        /// SystemEntitySpaceKey.
        /// </summary>
        public T Resolve<T>(string name) where T : class {
            return Container.GetInstance<T>(name);
        }

        /// <summary>
        /// Passes a delegate and does not call Container.With here; the Container property is read
        /// when the delegate runs.
        /// </summary>
        public IResolver With(Type argType, object a) {
            return new ElviRaArgumentResolver(() => Container.With(argType, a));
        }

        /// <summary>
        /// Cleans up only what this container has built. The flush and stop steps run only if their
        /// singletons were created, and clearing the fields makes a repeated Dispose skip them. The
        /// Eject calls then remove background threads and subscription listeners from the
        /// container.
        /// </summary>
        public void Dispose() {
            if (_entytSpaceManager != null) {
                _entytSpaceManager.Flush();
                _entytSpaceManager = null;
            }
            if (_eventQueueManager != null) {
                _eventQueueManager.Stop();
                _eventQueueManager = null;
            }
            Container.EjectAllInstancesOf<ElviRa.Utility.Threadsafe.BackgroundThread>();
            Container.EjectAllInstancesOf<ElviRa.Domain.Eventing.SubscriptionListener>();
        }

        /// <summary>
        /// Copies the container's instances into a new List, so changes to the list do not touch
        /// the container.
        /// </summary>
        public IList<T> ResolveAll<T>() where T : class {
            return new List<T>(Container.GetAllInstances<T>());
        }

        /// <summary>
        /// Goes through Container.Model rather than GetAllInstances, and returns its result without
        /// copying it.
        /// </summary>
        public IEnumerable<T> GetAllPossible<T>() where T : class {
            return Container.Model.GetAllPossible<T>();
        }

        #endregion

    }
}
