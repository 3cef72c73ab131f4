using System;

namespace Calrenia {
    /// <summary>
    /// For extendibility of the <see cref="CalreniaFullTextSearch" /> query constructor.
    /// </summary>
    [Flags]
    public enum FullTextSearchOptions {
        /// <summary>
        /// Bits 4 to 6 are unused, so the Throw options begin at 1 &lt;&lt; 7; combined values such
        /// as Default rely on each part having its own distinct bit.
        /// </summary>
        None = 0,

        /// <summary>
        /// Equivalent to <see cref="StemAll" /> and <see cref="TrimPrefixAll" />
        /// </summary>
        Default = StemAll | TrimPrefixAll,

        /// <summary>
        /// Equivalent to <see cref="StemTerms" /> and <see cref="StemPhrases" />
        /// </summary>
        StemAll = StemTerms | StemPhrases,

        /// <summary>
        /// Equivalent to <see cref="TrimPrefixTerms" /> and <see cref="TrimPrefixPhrases" />
        /// </summary>
        TrimPrefixAll = TrimPrefixTerms | TrimPrefixPhrases,

        /// <summary>
        /// Equivalent to <see cref="ThrowOnUnbalancedParens" />, <see cref="ThrowOnUnbalancedQuotes" />, and <see cref="ThrowOnInvalidNearUse" />
        /// </summary>
        ThrowOnAll = ThrowOnUnbalancedParens | ThrowOnUnbalancedQuotes | ThrowOnInvalidNearUse,

        /// <summary>
        /// If a query term has a prefix stem declaration, the stem will be specified with this option.
        /// </summary>
        StemTerms = 1 << 0,

        /// <summary>
        /// Determines whether a property search phrase will have prefix stems recognized.
        /// </summary>
        StemPhrases = 1 << 1,

        /// <summary>
        /// If a query term has a prefix stem declaration, the suffix will be apply and the declaration removed.
        /// </summary>
        TrimPrefixTerms = 1 << 2,

        /// <summary>
        /// Determines whether a property search phrase will have declared prefix stems removed.
        /// </summary>
        TrimPrefixPhrases = 1 << 3,

        /// <summary>
        /// The query parser will interpret a lack of closing paren as an error.
        /// </summary>
        /// <example>
        /// "(one or two not three"
        /// </example>
        ThrowOnUnbalancedParens = 1 << 7,

        /// <summary>
        /// The query parser will interpret an unclosed quote as an error.
        /// </summary>
        /// <remarks>
        /// "one two three
        /// </remarks>
        ThrowOnUnbalancedQuotes = 1 << 8,

        /// <summary>
        /// The query parser will check to see if an invalid use of the NEAR operator has been found.
        /// </summary>
        ThrowOnInvalidNearUse = 1 << 9,
    }
}
