/*
 * Persisted filter state made of a delimited attribute token, an operation and its values.
 */
using System.Diagnostics.CodeAnalysis;
using ElviRa.Utility.Extensions;
using System.Collections.Generic;


namespace ElviRa.Web.ConfigFilters
{
    public class StoredFilter
    {
        protected readonly char attributeTypeTokenDelimiter = '¦';

        public string attributeToken { get; set; }
        /// <summary>
        /// Splits on '¦', so a token without the delimiter yields one element, and a null token
        /// throws.
        /// </summary>
        public IEnumerable<string> attributeTypeTokens
        {
            get
            {
                return  attributeToken.Split(attributeTypeTokenDelimiter);
            }
        }

        public FilterOperation operation { get; set; }

        public object[] value { get; set; }
    }
}
