/*
 * Small string helpers: null checks, removal of a known prefix, ending or trailing digits,
 * truncation, turning identifiers into spaced words, and splitting SQL scripts into batches at GO
 * lines. WithoutPrefix, WithoutEnding and Trunc pass null through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ElviRa.Morpheus.Utility
{
    public static class StringExtensions
    {
        public static bool HasValue(this string text) { return !string.IsNullOrEmpty(text); }

        public static bool IsNullOrEmpty(this string text) { return string.IsNullOrEmpty(text); }

        public static string Spaced(this string name)
        {
            // Null, empty and single-character names are returned as they are.
            if (string.IsNullOrEmpty(name) || name.Length == 1) { return name; }

            var builder = new StringBuilder();
            var prev = name[0];
            builder.Append(prev);
            for (var i = 1; i < name.Length; ++i)
            {
                var c = name[i];
                // Underscores become spaces. An upper-case letter after a letter or digit gets a
                // space before it, and so does a digit after a letter. So "OrderId2" becomes
                // "Order Id 2" and "my_name" becomes "my name".
                if(c == '_') { builder.Append(' '); }
                else if (char.IsUpper(c) && (char.IsLetter(prev) || char.IsNumber(prev))) { builder.Append(' ').Append(c); }
                else if (char.IsNumber(c) && char.IsLetter(prev)) { builder.Append(' ').Append(c); }
                else { builder.Append(c); }
                prev = c;
            }
            return builder.ToString();
        }
        public static string Join(this IEnumerable<string> strings, string separator) { return string.Join(separator, strings.ToArray()); }

        public static string WithoutPrefix(this string text, string prefix) { if (text != null && text.StartsWith(prefix)) { text = text.Substring(prefix.Length); } return text; }

        public static string WithoutEnding(this string text, string ending) { if (text != null && text.EndsWith(ending)) { text = text.Substring(0, text.Length - ending.Length); } return text;}

        public static string Trunc(this string text, int maxLength) { if (text != null && text.Length > maxLength) { text = text.Substring(0, maxLength); } return text; }

        /// <summary>
        /// Returns the text before the first occurrence of find, or the whole text if find does not
        /// occur; "a.b.c" with "." gives "a".
        /// </summary>
        public static string Prefix(this string text, string find)
        {
            var idx = text.IndexOf(find);
            if (idx >= 0)
            {
                text = text.Substring(0, idx);
            }
            return text;
        }

        private static readonly char[] _numerals = "0123456789".ToArray();
        public static string WithoutTrailingNumerals(this string text) { return text.TrimEnd(_numerals); }

        /// <summary>
        /// Matches a whole line that holds only GO, in any case, with optional spaces or tabs,
        /// together with its line break, so Split drops that line: "a\nGO\nb" splits into "a\n" and
        /// "b".
        /// </summary>
        private static readonly Regex _rxGo = new Regex(@"^[ \t]*GO[ \t]*\r?$\n?",
                                        RegexOptions.Multiline | RegexOptions.IgnoreCase |
                                        RegexOptions.Compiled | RegexOptions.CultureInvariant);
        public static IEnumerable<string> SplitBatches(this string sql)
        {
            return _rxGo.Split(sql);
        }
    }
}
