/*
 * Wires up the StructureMap container for the web application. The user profile and context
 * manager are created once per HTTP request; profile stores, repositories, the background thread
 * and the activity logger are shared singletons. The profile store and user profile are built by
 * calling their factories, not constructed directly. Which relational profile repository is used
 * depends on AppSettings.RunSilent, which is read once when this registry is constructed.
 */
using StructureMap;
using ElviRa.Integrations.CommitStream;
using ElviRa.Profile;
using ElviRa.Profile.Relational;
using ElviRa.Utility.Extensions;
using ElviRa.Utility.Threadsafe;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Util;
using ElviRa.Web.Settings;
using ElviRa.Integrations.CommitStreamNew;

namespace ElviRa.Web.Config
{
    public class ConfigRegistry : Registry
    {
        public ConfigRegistry()
        {
            // The profile comes from the factory's CurrentUserProfile, so each request resolves to
            // the profile of the user active in that request.
            For<UserProfile>().HttpContextScoped().Use(ctx => ctx.GetInstance<IUserProfileFactory>().CurrentUserProfile());
            For<SystemProfileStore>().Singleton().Use(ctx => ctx.GetInstance<ISystemProfileStoreFactory>().BuildIt());

            // Switching RunSilent at runtime has no effect: the choice between the non-flushing
            // and auto-flushing repository is fixed when the registry is built.
            if(AppSettings.RunSilent)
                For<RelationalProfileRepository>().Singleton().Use<NonFlushingRelationalProfileRepository>();
            else
                For<RelationalProfileRepository>().Singleton().Use<AutoFlushRelationalProfileRepository>();
            For<UserProfileStoreManager>().Singleton().Use<UserProfileStoreManager>();

            For<IContextManager>().HttpContextScoped().Use<ContextManager>();
            For<ContextMapSelection>().Singleton();

            // One BackgroundThread instance is created here and shared. Queued exceptions go to
            // Global.Log, and queued actions are simply invoked on that thread.
            For<BackgroundThread>()
                .Singleton()
                .Use(new BackgroundThread("Background Processor")
                   .Register<System.Exception>(Global.Log)
                   .Register<System.Action>(action =>
                  {
                      action.Invoke();
                  }));
            For<ActivityLogger>().Singleton();

            For<ISidePanelSettings>().Use<SidePanelSettings>();

            For<ICommitStreamConfigStorage>().Use<CommitStreamConfigStorage>();
            For<IPlatformCommitStreamConfigStorage>().Use<PlatformCommitStreamConfigStorage>();
        }
    }
}
