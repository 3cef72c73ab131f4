/*
 * Holds a fixed set of attribute names given at construction and returns it unchanged from Get.
 * The parameterless constructor supplies an empty set.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web
{
    public class RetrieveAccessRestrictedEnabledAttributes : IRetrieveAccessRestrictedEnabledAttributes
    {
        private readonly IEnumerable<string> _attributes;

        public RetrieveAccessRestrictedEnabledAttributes() : this(Enumerable.Empty<string>())
        {
        }

        public RetrieveAccessRestrictedEnabledAttributes(IEnumerable<string> attributes)
        {
            this._attributes = attributes;
        }

        /// <summary>
        /// Returns the same enumerable passed to the constructor.
        /// </summary>
        public IEnumerable<string> Get() => _attributes;

    }
}
