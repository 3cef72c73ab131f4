/*
 * Pairs a name with a dictionary of localized strings, both with lowercase property names.
 */
using System.Collections.Generic;
using System.Web;
using ElviRa.Localization;

namespace ElviRa.Web.Models {
    public class LocalizationModel {
        public string name { get; set; }

        public IDictionary<string, string> localizations { get; set; }
    }
}
