/*
 * Serializes terminology override data under camelCase JSON names. It covers overrides by
 * localization key, defaults, localizations, URLs, user languages, the culture, configured
 * cultures, a custom column flag and the current methodology.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ElviRa.Web.Models
{
    public class TerminologyOverridesViewModel
    {
        /// <summary>
        /// Each JSON name comes from its attribute, so a C# property can be renamed without
        /// changing the payload.
        /// </summary>
        [JsonProperty("overridesByLocalizationKey")]
        public IDictionary<string, string> OverridesByLocalizationKey { get; set; }

        [JsonProperty("defaultOverrides")]
        public IDictionary<string, string> DefaultOverrides { get; set; }

        [JsonProperty("localizations")]
        public IDictionary<string, string> Localizations { get; set; }

        [JsonProperty("urls")]
        public IDictionary<string, string> Urls { get; set; }

        [JsonProperty("userLanguages")]
        public IEnumerable<string> UserLanaguages { get; set; }

        [JsonProperty("culture")]
        public string Culture { get; set; }

        [JsonProperty("configuredCultures")]
        public IEnumerable<string> ConfiguredCultures { get; set; }

        [JsonProperty("hasCustomColumns")]
        public bool HasCustomColumns { get; set; }

        [JsonProperty("currentMethodology")]
        public string CurrentMethodology { get; set; }
    }
}
