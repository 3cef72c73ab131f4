/*
 * Collects rules into lists keyed by domain objects, resolving string tokens through the resolver
 * so a token and its object share one list.
 */
using System.Collections;

namespace ElviRa.Meta
{
    internal class RuleMap : IRuleMap
    {
        private readonly INameResolver _resolver;
        private readonly IDictionary _map = new Hashtable();

        public RuleMap(INameResolver resolver)
        {
            _resolver = resolver;
        }

        public void Add(string token, object rule)
        {
            Add(_resolver.ResolveName(token), rule);
        }

        /// <summary>
        /// Creates the list on first use and appends, so a rule added twice appears twice.
        /// </summary>
        public void Add(object key, object rule)
        {
            ArrayList list = (ArrayList)_map[key];

            if (list == null)
            {
                list = new ArrayList();
                _map.Add(key, list);
            }

            list.Add(rule);
        }

        public ICollection this[string token] => this[_resolver.ResolveName(token)];

        public ICollection this[object key]
        {
            get
            {
                ArrayList list = (ArrayList)_map[key];
                // An unknown key yields an empty array rather than null.
                return (ICollection)list ?? new object[0];
            }
        }
    }
}
