/*
 * Turns plain-text URLs that begin with http, https or ftp into HTML anchors. FindMatchingLinks
 * takes each regex match, which runs to the next whitespace, and trims characters that belong to
 * the surrounding text. Those are a closer matching a bracket or quote just before the link,
 * trailing punctuation, and unbalanced closing parentheses. Transform copies the text between
 * links verbatim and replaces each link span with an encoded anchor carrying rel=nofollow and
 * target=_blank.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace ElviRa.Web.Helpers
{
    /// <summary>
    /// A span within the source string. End is inclusive, so the text after a link starts at End +
    /// 1.
    /// </summary>
    public struct Link
    {
        private readonly string _content;
        private readonly int _index;
        private readonly int _length;

        public Link(string content, int index, int length)
        {
            _content = content;
            _index = index;
            _length = length;
        }

        public string Url
        {
            get { return _content.Substring(_index, _length); }
        }

        public int Start
        {
            get { return _index; }
        }

        public int End
        {
            get { return _index + _length - 1; }
        }
    }

    public class AutoHyperlink : IAutoHyperlink
    {
        /// <summary>
        /// The character class runs greedily to the next whitespace, so trailing punctuation and
        /// brackets are captured here and trimmed afterwards.
        /// </summary>
        private const string PATTERN = @"\b(http|https|ftp)://[^\s\n\r]+";
        private static readonly Regex rxPattern = new Regex(PATTERN,
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        public string Transform(string text)
        {
            var sb = new StringBuilder();
            var left = 0;
            foreach (var link in FindMatchingLinks(text))
            {
                // Appends the text between the previous link and this one. This relies on links
                // arriving in ascending, non-overlapping order, as regex matches do.
                sb.Append(text, left, link.Start - left);
                sb.Append(Linkify(link.Url));
                left = link.End + 1;
            }
            // Appends whatever follows the last link, or the whole text when no link was found.
            sb.Append(text, left, text.Length - left);
            return sb.ToString();
        }

        private static string Linkify(string url)
        {
            // The same encoded URL serves as both the href and the visible link text.
            return string.Format("<a href=\"{0}\" rel=\"nofollow\" target=\"_blank\">{0}</a>", HttpUtility.HtmlEncode(url));
        }

        public IEnumerable<Link> FindMatchingLinks(string content)
        {
            var noBrkt = new List<Link>();
            var matches = rxPattern.Matches(content);
            foreach (Match match in matches)
            {
                var linkIndex = match.Index;
                var linkLength = match.Length;
                if (!RemoveClosingBracket(content, linkIndex, ref linkLength)) // To avoid trailing brackets
                {
                    RemoveTrailingPunctuation(content, linkIndex, ref linkLength);
                    RemoveUnbalancedParentheses(content, linkIndex, ref linkLength);
                    RemoveClosingBracket(content, linkIndex, ref linkLength);
                }
                noBrkt.Add(new Link(content, linkIndex, linkLength));
            }
            return noBrkt;
        }

        /// <summary>
        /// Looks up the character just before the link among [ { &lt; and the double quote. It
        /// drops the link's last character when that is the matching closer; a quote pairs with a
        /// quote. Returns false at the start of the text or when nothing was removed.
        /// </summary>
        private bool RemoveClosingBracket(string content, int index, ref int length)
        {
            if (index == 0)
                return false;
            var openingBracket = content[index - 1];
            const string brackets = "[{<\"";
            var indexOfBracket = brackets.IndexOf(openingBracket);
            if (indexOfBracket < 0)
                return false;

            var lastCharacter = content[index + length - 1];
            const string closingBrackets = "]}>\"";
            var closingBracket = closingBrackets[indexOfBracket];
            if (closingBracket != lastCharacter)
                return false;

            length--;
            return true; // Removed closing bracket
        }

        /// <summary>
        /// Drops at most one trailing period, comma, semicolon or colon, so a URL ending in ".."
        /// keeps one period.
        /// </summary>
        private void RemoveTrailingPunctuation(string content, int index, ref int length)
        {
            var lastCharacter = content[index + length - 1];
            const string punctuations = ".,;:";
            var indexOfBracket = punctuations.IndexOf(lastCharacter);
            if (indexOfBracket >= 0)
            {
                length--;
            }
        }

        private void RemoveUnbalancedParentheses(string content, int index, ref int length)
        {
            var balance = 0;
            var balancedIndex = 0;
            for (var i = index; i < index + length; i++)
            {
                var character = content[i];
                if (character == '(')
                    ++balance;
                else if (character == ')')
                    --balance;
                if (balance < 0)
                    break;
                if (balance == 0)
                    balancedIndex = i;
            }

            length = balancedIndex + 1 - index;
        }
    }
}
