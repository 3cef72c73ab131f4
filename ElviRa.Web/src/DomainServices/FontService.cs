/*
 * Holds fixed lists of selectable font families and font sizes, each key mapped to a display
 * label. When a requested key is not in the list, it falls back to the default.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.DomainServices {
    public class FontService : IFontService {
        public Dictionary<string, string> FontFamilies {
            get { return fontFamilies; }
        }

        public Dictionary<string, string> FontSizes {
            get { return fontSizes; }
        }

        private const string DefaultFontFamily = "lato";

        private const string DefaultFontSize = "14";
        
        public string GetValidFontFamily(string familyName)
        {
            // Lookup ignores case, so "Lato" is accepted and returned as given, while an unknown
            // name such as "arial" becomes "lato".
            if (String.IsNullOrEmpty(familyName) || !fontFamilies.ContainsKey(familyName)) {
                familyName = DefaultFontFamily;
            }
            return familyName;
        }

        public string GetValidFontSize(string sizeName)
        {
            // Unlike the family check, an empty string is looked up rather than tested first. It
            // is not a key, so it also falls back to "14".
            if (sizeName == null || !fontSizes.ContainsKey(sizeName)) {
                sizeName = DefaultFontSize;
            }
            return sizeName;
        }

        private static readonly Dictionary<string, string> fontFamilies = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            {"abeezee", "ABeeZee"},
            {"arimo", "Arimo"},
            {"cabin", "Cabin"},
            {"catamaran", "Catamaran"},
            {"lato", "Lato (Default)"},
            {"mukta", "Mukta"},
            {"noto-sans", "Noto Sans"},
            {"nunito-sans", "Nunito Sans"},
            {"source-sans-pro", "Source Sans Pro"}
        };

        private static readonly Dictionary<string, string> fontSizes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            {"14", "14px (Default)"},
            {"16", "16px (Browser Default)"},
            {"18", "18px (Experimental)"},
        };
    }
}
