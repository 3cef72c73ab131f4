using System;
using System.Collections.Generic;
using System.Web;
using ElviRa.Localization;

/// <summary>
/// Used by HTML templates:
/// e.g., HtmlUtil.TransformString("std:Exception", input)
/// </summary>

namespace ElviRa.Web {
    public static class Transformers {
        /// <summary>
        /// The exception message is treated as a localization key.
        /// </summary>
        public static string ExceptionToMessage(Exception input) {
            return Global.Loc.Resolve(input.Message);
        }
        /// <summary>
        /// A transformer that does NOTHING!  But it's useful to coerce an Asset to a string
        /// so it plugs directly into anything expecting a string.  (i.e. IEnumerable{string})
        /// </summary>
        public static string AssetToOidToken(Asset input) {
            return input.Oid.Token;
        }
    }
}
