/*
 * Helpers for trimming, checking, joining, parsing, splitting and comparing strings, mostly as
 * extension methods on string. Several build on each other: HasValue and OrElse rest on IsBlank;
 * ReplaceInsensitive searches with IndexOfIgnoringCase; the leading and trailing helpers test with
 * the ordinal and char overloads of StartsWith and EndsWith defined further down. Comparisons pass
 * an explicit ordinal StringComparison, so results do not depend on the current culture. Methods
 * that read members of the receiver throw on a null string, while IsBlank, SplitTokens, NullIf and
 * the String.Equals and String.Compare wrappers accept null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;


namespace ElviRa.Utility.Extensions {
	public static class StringExtensions {

		/// <summary>
		/// maxChars must be zero or more; a negative value is not caught by the length test and
		/// reaches Substring, which throws.
		/// </summary>
		public static string Truncate(this string source, int maxChars) {
			if (source.Length <= maxChars) {
				return source;
			}
			return source.Substring(0, maxChars);
		}

		/// <summary>
		/// The ellipsis is added after cutting, so a cut result is maxChars + 1 characters long;
		/// e.g. "abcdef" with 3 gives "abc…".
		/// </summary>
		public static string TruncateWithDots(this string source, int maxChars) {
			if (source.Length <= maxChars) {
				return source;
			}
			return source.Substring(0, maxChars) + "…";
		}

		/// <summary>
		/// Doubles every single and double quote; FilterTokenDecode reverses this, e.g. it's
		/// becomes it''s and back.
		/// </summary>
		public static string FilterTokenEncode(this string raw) {
			// Capacity is only a starting size; the builder grows when quotes are doubled.
			var encoded = new StringBuilder(raw.Length);
			// A string is an IEnumerable<char>, so this is the ForEach extension run over each
			// character in order.
			raw.ForEach(c => {
				encoded.Append(c);
				if(c == '\'' || c == '\"') {
					encoded.Append(c);
				}
			});
			return encoded.ToString();
		}

		public static string FilterTokenDecode(this string encoded) {
			return encoded.Replace("''", "\'").Replace("\"\"", "\"");
		}

		/// <summary>
		/// Unlike IsBlank, a null input throws here instead of counting as empty.
		/// </summary>
		public static bool IsEmpty(this string input) {
			return input.Length == 0;
		}

		public static bool HasValue(this string input) {
			// Whitespace only counts as a value here, since IsBlank tests only null or empty.
			return !input.IsBlank();
		}

		public static bool IsBlank(this string input) {
			return String.IsNullOrEmpty(input);
		}

		public static bool IsNullOrWhiteSpace(this string input) {
			return String.IsNullOrWhiteSpace(input);
		}

		public static string OrElse(this string maybe, string alternative) {
			// Null and empty give the alternative; whitespace-only strings are kept.
			return maybe.HasValue() ? maybe : alternative;
		}

		public static string NullIf(this string input, string compare) {
			// Uses string value equality; a null compare only matches a null input, which stays
			// null either way.
			return input == compare ? null : input;
		}

		public static string[] SplitTokens(this string raw) {
			// Null gives an empty array; only spaces and tabs separate tokens, so line breaks stay
			// inside them.
			return (raw ?? "").Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		}

		public static string Join(this IEnumerable<string> list, string separator) {
			return string.Join(separator, list);
		}

		public static string Join<T>(this IEnumerable<T> list, string separator) {
			return string.Join(separator, list);
		}

		public static string Join(this string[] list, string separator) {
			return string.Join(separator, list);
		}

		public static string Join(this object[] list, string separator) {
			return string.Join(separator, list);
		}

		public static string Join(this IEnumerable list, string separator) {
			// Items are boxed through Cast<object> so the object overload of string.Join can
			// format a non-generic collection.
			return string.Join(separator, list.Cast<object>());
		}

		/// <summary>
		/// Accepts "true"/"false" in any case or an integer, where nonzero means true; anything
		/// else gives the default.
		/// </summary>
		public static bool AsFlag(this string value, bool @default) {
			if(!String.IsNullOrEmpty(value)) {
				bool boolValue;
				if(bool.TryParse(value, out boolValue)) {
					return boolValue;
				}
				int intValue;
				// Parsed with the current culture, unlike the invariant parsing used in the
				// numeric helpers.
				if(int.TryParse(value, out intValue)) {
					// E.g. "0" gives false, while "-3" and "12" give true.
					return intValue != 0;
				}
			}
			return @default;
		}

		public static string HtmlizeWhitespace(this string value) {
			// Tabs are replaced before spaces, so each tab ends up as four &nbsp;.
			return value.Replace("\n", "<br/>").Replace("\t", "    ").Replace(" ", "&nbsp;");
		}

		public static string ToJsonString(this object value) {
			using(var stringWriter = new StringWriter()) {
				// The text is read from the StringWriter after Write returns and before the using
				// block disposes it.
				var writer = new JsonWriter(stringWriter);
				writer.Write(value);
				return stringWriter.ToString();
			}
		}

		/// <summary>
		/// Ordinal case-insensitive; each replacement restarts after the matched text, so newValue
		/// is never searched again.
		/// </summary>
		public static string ReplaceInsensitive(this string str, string oldValue, string newValue) {
			if(oldValue == null)
				throw new ArgumentNullException("oldValue");

			if(oldValue.Length == 0)
				throw new ArgumentException("Empty string", "oldValue");

			int startIndex = 0;
			int index = str.IndexOfIgnoringCase(oldValue, startIndex);
			// No match returns the original instance without building a new string.
			if(index == -1)
				return str;

			StringBuilder result = new StringBuilder(str.Length);
			// E.g. "aXbx" with "x" and "y": the first match at 1 appends "a" and "y", the next at
			// 3 appends "b" and "y", and startIndex reaches 4, the string length, so "ayby" is
			// returned.
			do {
				// Copies the untouched text between the end of the previous match and this one.
				result.Append(str, startIndex, index - startIndex);
				// A null newValue appends nothing, so matches are deleted.
				result.Append(newValue);
				startIndex = index + oldValue.Length;

				// If oldValue occurs at the end of the original string
				// then we have to stop, because IndexOf will return
				// the last position of the string.
				if(startIndex == str.Length)
					return result.ToString();
			} while((index = str.IndexOfIgnoringCase(oldValue, startIndex)) != -1);

			// Appends the tail after the last match, which no replacement reached.
			result.Append(str, startIndex, str.Length - startIndex);
			return result.ToString();
		}

		#region leading and trailing

		public static string WithoutLeading(this string text, string prefix) {
			// Removes one prefix only; a null prefix throws in StartsWith.
			return text.StartsWithOrdinal(prefix) ? text.Substring(prefix.Length) : text;
		}

		public static string WithoutLeading(this string text, char start) {
			// Uses the char StartsWith below, which is false for an empty string, so empty text
			// comes back unchanged.
			return text.StartsWith(start) ? text.Substring(1) : text;
		}

		public static string WithLeading(this string text, string prefix) {
			// Adds the prefix only when it is absent; e.g. "path" with "/" gives "/path", while
			// "/path" is returned as is.
			return text.StartsWithOrdinal(prefix) ? text : prefix + text;
		}

		public static string WithLeading(this string text, char start) {
			return text.StartsWith(start) ? text : (start + text);
		}

		public static string WithoutTrailing(this string text, string ending) {
			// Removes one ending only; e.g. "a.txt.txt" with ".txt" gives "a.txt".
			return text.EndsWithOrdinal(ending) ? text.Substring(0, text.Length - ending.Length) : text;
		}

		public static string WithoutTrailing(this string text, char end) {
			if(text.EndsWith(end)) {
				text = text.Substring(0, text.Length - 1);
			}
			return text;
		}

		public static string WithTrailing(this string text, string ending) {
			return text.EndsWithOrdinal(ending) ? text : text + ending;
		}

		public static string WithTrailing(this string text, char end) {
			return text.EndsWith(end) ? text : (text + end);
		}

		#endregion

		public static bool SplitPrefix(this string s, char separator, out string prefix, out string suffix) {
			// Splits at the first separator only; the rest, including more separators, stays in
			// suffix.
			var split = s.Split(new[] { separator }, 2);
			// No separator found: the whole string is the suffix, unlike SplitSuffix where it is
			// the prefix.
			if(split.Length == 1) {
				prefix = String.Empty;
				suffix = split[0];
				return false;
			} else {
				prefix = split[0];
				suffix = split[1];
				return true;
			}
		}

		public static bool SplitSuffix(this string s, char separator, out string prefix, out string suffix) {
			// Found separators split as in SplitPrefix, e.g. "a.b.c" with '.' gives "a" and "b.c";
			// only the no-separator case differs.
			var split = s.Split(new[] { separator }, 2);
			prefix = split[0];
			if(split.Length == 1) {
				suffix = String.Empty;
				return false;
			} else {
				suffix = split[1];
				return true;
			}
		}

		#region Comparison and Query

		public static bool EqualsIgnoringCase(this string a, string b) {
			// Ordinal case folding compares character codes without culture rules, and two nulls
			// are equal.
			return String.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}

		public static int CompareOrdinal(this string a, string b) {
			return String.Compare(a, b, StringComparison.Ordinal);
		}

		public static int CompareIgnoringCase(this string a, string b) {
			return String.Compare(a, b, StringComparison.OrdinalIgnoreCase);
		}

		public static int IndexOfOrdinal(this string a, string b, int startIndex = 0) {
			// startIndex past the string length throws ArgumentOutOfRangeException.
			return a.IndexOf(b, startIndex, StringComparison.Ordinal);
		}

		public static int IndexOfIgnoringCase(this string a, string b, int startIndex = 0) {
			return a.IndexOf(b, startIndex, StringComparison.OrdinalIgnoreCase);
		}

		public static int LastIndexOfOrdinal(this string a, string b) {
			return a.LastIndexOf(b, StringComparison.Ordinal);
		}

		public static int LastIndexOfIgnoringCase(this string a, string b) {
			return a.LastIndexOf(b, StringComparison.OrdinalIgnoreCase);
		}

		public static bool StartsWithOrdinal(this string a, string b) {
			return a.StartsWith(b, StringComparison.Ordinal);
		}

		public static bool StartsWithIgnoringCase(this string a, string b) {
			return a.StartsWith(b, StringComparison.OrdinalIgnoreCase);
		}

		public static bool StartsWith(this string a, char b) {
			return (a.Length > 0) && (a[0] == b);
		}

		public static bool EndsWithOrdinal(this string a, string b) {
			return a.EndsWith(b, StringComparison.Ordinal);
		}

		public static bool EndsWithIgnoringCase(this string a, string b) {
			return a.EndsWith(b, StringComparison.OrdinalIgnoreCase);
		}

		public static bool EndsWith(this string a, char b) {
			return (a.Length > 0) && (a[a.Length - 1] == b);
		}

		public static bool ContainsIgnoringCase(this string a, string b) {
			// An empty b is found at index 0, so this returns true.
			return a.IndexOf(b, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		public static bool Contains(this string s, char c) {
			return (s.IndexOf(c) >= 0);
		}


		#endregion
	}
}
