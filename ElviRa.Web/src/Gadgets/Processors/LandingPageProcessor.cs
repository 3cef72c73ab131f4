/*
 * Handles the landing page form and the landing page checks. InternalProcess runs the default user
 * processor and then the system configuration processor on the same payload, and after both it
 * marks the required landing page as done in system config. ShowLandingPage reads the same system
 * config keys and stays true until any qualifying page is marked "true". Configuration values are
 * read lazily and cached once per application domain.
 */
namespace ElviRa.Web.Gadgets.Processors {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using ServiceLocator;

    using Licensing;
    using Licensing.Managers;

    public class LandingPageProcessor : ParameterConsumerProcessor {
        /// <summary>
        /// PublicationOnly lets several threads compute the value at the same time, and the first
        /// result is kept. A missing setting becomes an empty string.
        /// </summary>
        private static readonly Lazy<string> _requiredLandingPage = new Lazy<string>(() => LicensingSettings.GetConfigurationValue(ConfigurationKey.RequiredLandingPage) ?? String.Empty, LazyThreadSafetyMode.PublicationOnly);
        /// <summary>
        /// The list always starts with the required page, followed by the comma-separated
        /// qualifying pages. For example, "A,B" gives [required, A, B].
        /// </summary>
        private static readonly Lazy<IEnumerable<string>> _qualifyingLandingPages = new Lazy<IEnumerable<string>>(() => {
            var pages = new List<string> {RequiredLandingPage};
            var qualifyingPages = LicensingSettings.GetConfigurationValue(ConfigurationKey.QualifyingLandingPages);
            if(!string.IsNullOrEmpty(qualifyingPages)) {
                pages.AddRange(qualifyingPages.Split(','));
            }
            return pages;
        }, LazyThreadSafetyMode.PublicationOnly);

        protected override string PropertyName { get { return "LandingPage"; } }

        protected override void InternalProcess(IDictionary parms, object obj) {
            IDictionary dict = (IDictionary) obj;

            // The user processor runs before the system configuration processor, and both read the
            // same dictionary.
            var parameterProcessor = Locator.Resolve<IParameterProcessor>(typeof(SaveDefaultUserProcessor));
            parameterProcessor.Process(dict);

            parameterProcessor = Locator.Resolve<IParameterProcessor>(typeof(ConfigureSystemProcessor));
            parameterProcessor.Process(dict);

            MarkAsSuccessful();
        }

        public static bool MustFullyCompleteLandingPageSetup() {
            var value = LicensingSettings.GetConfigurationValue(ConfigurationKey.FullyCompleteLandingPageSetupRequired);
            // A missing or empty setting means false. Any other text must be a boolean string, or
            // Convert.ToBoolean throws.
            return !string.IsNullOrEmpty(value) && Convert.ToBoolean(value);
        }

        public static bool ShowLandingPage {
            // Any qualifier whose system config value is exactly "true" hides the landing page.
            // Other values, such as "True", do not.
            get { return GetQualifyingLandingPages.All(qualifier => Global.SystemConfig[qualifier] != "true"); }
        }

        public static void MarkAsSuccessful() {
            // Writes "true" under the system config key named by the RequiredLandingPage setting,
            // which ShowLandingPage then finds.
            Global.Services.SetSystemConfigValue(LicensingSettings.GetConfigurationValue(ConfigurationKey.RequiredLandingPage), "true");
        }

        public static void SaveAdministrativeContactEmail(string displayName, string email) {
            // Stored as the display name followed by the email in angle brackets.
            Global.Services.SetSystemConfigValue("Administrative Contacts", displayName + " <" + email + ">");
        }

        public static string RequiredLandingPage { get { return _requiredLandingPage.Value; } }
        private static IEnumerable<string> GetQualifyingLandingPages { get { return _qualifyingLandingPages.Value; } }
    }
}
