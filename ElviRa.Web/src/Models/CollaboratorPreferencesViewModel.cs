/*
 * Gathers a collaborator's current preferences (conversation emails, theme, font) together with
 * the available theme and font choices so a preferences view can render them.
 */
using ElviRa.Web.DomainServices;
using System.Collections.Generic;

namespace ElviRa.Web.Models {
    public class CollaboratorPreferencesViewModel
    {
        /// <summary>
        /// Values are read once from the two services at construction, so later changes in the
        /// services are not picked up; the two dictionary properties hold whatever instances the
        /// services return.
        /// </summary>
        public CollaboratorPreferencesViewModel(IUserSettingsService userSettingsService, IFontService fontService)
        {
            SendConversationEmails = userSettingsService.SendConversationEmails;
            UseDarkTheme = userSettingsService.UseDarkTheme;
            Themes = userSettingsService.Themes;

            FontFamily = userSettingsService.FontFamily;
            FontFamilies = fontService.FontFamilies;
        }

        public bool SendConversationEmails { get; set; }
        public bool UseDarkTheme { get; set; }
        public IDictionary<string, string> Themes { get; set; }
        public string FontFamily { get; set; }
        public IDictionary<string, string> FontFamilies { get; set; }
    }
}
