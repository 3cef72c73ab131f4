/*
 * Builds a contains filter over several attribute definitions, with one Contains term per
 * definition joined in an Or group. The value is sanitized once, in the constructor. Apply adds
 * the group to the query's Filter2, while GenerateToken builds the same group on a fresh
 * QueryFilter2 and returns its token.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ElviRa.Utility.Extensions;

namespace ElviRa.Querying
{
    // Note, special characters are stripped, because the engine expects the search string to be mostly text.
    public class ContainsCriterion : Criterion {
        /// <summary>
        /// Matches runs of anything other than word characters, dots and hyphens.
        /// </summary>
        private static readonly Regex _specialChars = new Regex(@"[^\w.\-_]+", RegexOptions.Compiled);

        private readonly IEnumerable<IAttributeDefinition> _definitions;
        private readonly object _sanitizedValue;

        public ContainsCriterion(IEnumerable<IAttributeDefinition> definitions, object value) {
            _definitions = definitions;
            _sanitizedValue = ReplaceSpecialChars(value);
        }

        public void Apply(IQuery2 query) {
            var filter = query.Filter2.Or();
            _definitions.ForEach(
                def => { filter.AddOperatorTerm(OpType.Contains, true, def, _sanitizedValue); }
            );
        }

        public string GenerateToken(IQuery2 query) {
            var filter = new QueryFilter2().Or();
            _definitions.ForEach(
                def => { filter.AddOperatorTerm(OpType.Contains, true, def, _sanitizedValue); }
            );
            return filter.Token;
        }

        /// <summary>
        /// Each run becomes one space and the ends are trimmed, so "foo/bar!" becomes "foo bar".
        /// Non-string values, including null, pass through unchanged.
        /// </summary>
        public object ReplaceSpecialChars(object value) {
            if (value is string) {
                var val = value as string;
                  val = _specialChars.Replace(val, " ");
                return val.Trim();
            }
            return value;
        }
    }
}
