/*
 * Resolves a settings implementation for a profile through the service locator. It registers the
 * profile under IProfile and null under IDictionary before resolving TSettings.
 */
using System.Collections;
using ElviRa.Profile;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Settings
{
    public static class SettingsExtensions
    {
        public static TSettings As<TSettings>(this IProfile profie) where TSettings : class, ISettings
        {
            var settings = Locator
                .With(typeof(IProfile), profie)
                .With(typeof(IDictionary), null)
                .Resolve<TSettings>();
            return settings;
        }
    }
}
