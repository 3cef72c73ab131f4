/*
 * Accepts a URL only if it starts with an http, https, ftp, ftps, sftp or file scheme and a colon,
 * ignoring case. Relative URLs fail.
 */
using System.Text.RegularExpressions;

namespace ElviRa.Web.Util {
	public static class SafeUrlHelper {
		private const string patterns = "^(https?|ftps?|sftp|file):";
		
		private static readonly Regex _safeScheme =
			new Regex(patterns,
			          RegexOptions.Compiled | RegexOptions.IgnoreCase |
			          RegexOptions.CultureInvariant);

		public static bool IsSafe(string url) {
			return _safeScheme.IsMatch(url);
		}
	}
}
