/*
 * A snapshot of the current user's preference values, plus the font choices available to them. The
 * constructor reads each setting from the user settings service and the font lists from the font
 * service. Neither service is stored, so after construction the properties change only through
 * their setters. The only derived value is AIMEnabled, which also depends on feature visibility.
 */
using System.Collections.Generic;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models
{
    public class PreferencesViewModel
    {
        /// <summary>
        /// There is no parameterless constructor, so both services must be supplied.
        /// </summary>
        public PreferencesViewModel(IUserSettingsService userSettingsService, IFontService fontService) {
            NotificationIcon = userSettingsService.NotificationIconEnabled;
            SendConversationEmails = userSettingsService.SendConversationEmails;
            Toaster = userSettingsService.ToasterEnabled;
            ShowWeekends = userSettingsService.ShowWeekends;
            ByCount = userSettingsService.ByCount;
            NotifyViaEmail = userSettingsService.NotifyViaEmail;
            ShowProjectPath = userSettingsService.IsProjectPathShown;
            UseDarkTheme = userSettingsService.UseDarkTheme;
            SuperSearchEnabled = userSettingsService.SuperSearchEnabled;
            // True only when the user setting is on and the "AI" feature is visible. For example,
            // a user who enabled it while the feature is hidden gets false.
            AIMEnabled = userSettingsService.AIMEnabled && VisibilityExtensions.IsFeatureVisible("AI");
            Themes = userSettingsService.Themes;
            ShowSubmenu = userSettingsService.ShowSubmenu;
            UseClassicEpicTree = userSettingsService.UseClassicEpicTree;
            FontFamily = userSettingsService.FontFamily;
            // The available font families come from the font service, while the chosen FontFamily
            // comes from the user settings.
            FontFamilies = fontService.FontFamilies;
            FontSize = userSettingsService.FontSize;
            // Likewise, the size options come from the font service, and the chosen FontSize comes
            // from the user settings.
            FontSizes = fontService.FontSizes;
            ExperimentalFeatures = userSettingsService.ExperimentalFeatures;
        }

        public bool UseClassicEpicTree { get; set; }
        public bool NotificationIcon { get; set; }
        public bool Toaster { get; set; }
        public bool ShowWeekends { get; set; }
        public bool ByCount { get; set; }
        public bool NotifyViaEmail { get; set; }
        public bool SendConversationEmails { get; set; }
        public bool ShowProjectPath { get; set; }
        public bool UseDarkTheme { get; set; }
        public bool SuperSearchEnabled { get; set; }
        public bool AIMEnabled { get; set; }
        public IDictionary<string, string> Themes { get; set; }
        public bool ShowSubmenu { get; set; }

        public string FontFamily { get; set; }
        public IDictionary<string, string> FontFamilies { get; set; }
        public string FontSize { get; set; }
        public IDictionary<string, string> FontSizes { get; set; }
        public ExperimentalFeaturesModel ExperimentalFeatures { get; set; }
    }
}
