/*
 * Highlights search terms in text and builds short summaries of descriptions around the first hit.
 * The constructor turns the terms into one case-insensitive alternation regex. With blank terms no
 * regex is made, so highlighting returns its input unchanged and summaries fall back to the first
 * ten words. The word-boundary helpers walk over whitespace to grow an excerpt outward one word at
 * a time.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Helpers
{
    public class SearchHelper
    {
        private static readonly Regex _whitespaces = new Regex(@"\s+", RegexOptions.Compiled);
        private readonly Regex _rxHighlight;

        public SearchHelper(string searchTerms)
        {
            if (string.IsNullOrWhiteSpace(searchTerms)) return;

            string[] terms = Words(searchTerms);
            // Example: "foo bar" becomes (foo|bar). Each term is escaped, so a term such as c++
            // matches literally.
            string pattern = @"(" + terms.Select(term => Regex.Escape(term)).Join("|") + ")";
            // The \b anchor is added only when every term starts with a letter or digit. Before a
            // term that starts with a symbol, \b would require a word character in front of it.
            // Only the start is anchored, so foo also matches inside foobar.
            string anchor = (terms.All(word => Char.IsLetterOrDigit(word[0])) ? @"\b" : String.Empty);
            _rxHighlight = new Regex(anchor + pattern, RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);
        }

        private static string[] Words(string words)
        {
            return _whitespaces.Split(words.Trim());
        }

        public string HighlightSearchTerms(string phraseToHighlight)
        {
            if (_rxHighlight == null) return phraseToHighlight;
            // $0 re-inserts each match as it appeared, keeping its original case.
            return _rxHighlight.Replace(phraseToHighlight, "<span class='search-highlight'>$0</span>");
        }

        public string SummarizeDescription(string description)
        {
            // Excerpt is null when there are no terms or no match, in which case the first ten
            // words are used. The chosen text is then cut to 140 characters by Truncate.
            string body = Excerpt(description) ?? GetFirstTenWords(description) ?? description;
            return body.Truncate(140);
        }

        private string Excerpt(string description)
        {
            if (_rxHighlight == null) return null;

            Match match = _rxHighlight.Match(description);
            if (!match.Success) return null;

            // Both bounds start from the match index. start moves back to the beginning of the
            // word containing the hit, and end moves forward to that word's end.
            int start = BeginningOfWord(description, match.Index);
            int end = EndOfWord(description, match.Index);
            // Grows left on even steps and right on odd ones, for up to nine steps (five words
            // back, four forward). It stops once the span reaches 140 characters. At either end of
            // the text a step leaves its bound unchanged.
            for (int i = 0; i < 9 && end - start < 140; i++)
            {
                if (i % 2 == 0)
                    start = PriorWord(description, start);
                else
                    end = NextWord(description, end);
            }
            return description.Substring(start, end - start);
        }

        private static int BeginningOfWord(string text, int index)
        {
            while (index > 0 && !Char.IsWhiteSpace(text, index - 1))
                --index;
            return index;
        }

        private static int BeginningOfWhitespace(string text, int index)
        {
            while (index > 0 && Char.IsWhiteSpace(text, index - 1))
                --index;
            return index;
        }

        /// <summary>
        /// Returns index unchanged when only whitespace lies before it, so the excerpt never grows
        /// into leading blanks.
        /// </summary>
        private static int PriorWord(string text, int index)
        {
            int start = BeginningOfWhitespace(text, index);
            if (start == 0) return index;
            return BeginningOfWord(text, start);
        }

        private static int EndOfWord(string text, int index)
        {
            int length = text.Length;
            while (index < length && !Char.IsWhiteSpace(text, index))
                ++index;
            return index;
        }

        private static int EndOfWhitespace(string text, int index)
        {
            int length = text.Length;
            while (index < length && Char.IsWhiteSpace(text, index))
                ++index;
            return index;
        }

        /// <summary>
        /// Returns index unchanged when only whitespace follows it, so the excerpt never grows into
        /// trailing blanks.
        /// </summary>
        private static int NextWord(string text, int index)
        {
            int end = EndOfWhitespace(text, index);
            if (end == text.Length) return index;
            return EndOfWord(text, end);
        }

        /// <summary>
        /// Skips leading whitespace, then moves end forward ten words. The result keeps the inner
        /// spacing and ends at the tenth word, or earlier if the text runs out. Example: "  a b"
        /// gives "a b".
        /// </summary>
        public static string GetFirstTenWords(string content)
        {
            int start = EndOfWhitespace(content, 0);
            int end = start;
            for (int i = 0; i < 10; i++)
            {
                end = NextWord(content, end);
            }
            return content.Substring(start, end - start);
        }
    }
}
