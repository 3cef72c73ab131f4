/*
 * Script site configuration for the activity stream. It declares the time, URL and template script
 * dependencies and injects localized text for a fixed set of activity stream tokens.
 */
using System.Collections.Generic;
using ElviRa.Web.Util;

namespace ElviRa.Web
{
    public class V1ActivityStreamScriptSiteConfiguration : IScriptSiteConfiguration
    {
        private readonly ILocalizer _localizer;
        public V1ActivityStreamScriptSiteConfiguration(ILocalizer localizer)
        {
            _localizer = localizer;
        }

        /// <summary>
        /// A static list shared by every instance; these tokens are resolved through the injected
        /// localizer.
        /// </summary>
        private static readonly IEnumerable<string> ApplicableLocalizations = new[]
        {
            "ActivityStream",
            "ActivityStream'movedTo",
            "ActivityStream'blockedBy",
            "ActivityStream'clearedBy",
            "ActivityStream'targetCleared",
            "ActivityStream'targetChanged",
            "ActivityStream'Today",
            "ActivityStream'Yesterday",
        };


        public void Configure(IScriptSite scriptSite)
        {
            scriptSite.Uses("V1.Time");
            scriptSite.Uses("V1.Url");
            scriptSite.Uses("V1.Tmpl");
            // The extension keys the injection by this type's name, so it happens once per script
            // site.
            this.ApplyLocalizations(scriptSite, _localizer, ApplicableLocalizations);
        }
    }
}
