/*
 * Read-only resolver whose value comes from running a configured query through ServicesFrontEnd on
 * every call. All three load methods return that same result. Saving throws, and it never reports
 * a change or a pending value.
 */
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Filters.Resolvers
{
    public class QueryValueResolver : IFilterResolver, IFilterValueLoader, IFilterValueSaver
    {
        public class Configuration
        {
            public string Name { get; set; }
            public IQuery2 Query { get; set; }
        }

        protected IQuery2 Query { get; private set; }
        
        public string Name { get; private set; }
        public bool IsRemovable { get { return true; } }
        
        public QueryValueResolver(Configuration configuration)
        {
            Name = configuration.Name;
            Query = configuration.Query;
        }

        public void SaveValue(string value)
        {
            throw new System.NotSupportedException();
        }

        public void ResetValue()
        {}

        public bool HasChanged()
        {
            return false;
        }

        public bool HasPending()
        {
            return false;
        }

        public string LoadCurrentValue() { return GetValue(); }

        public string LoadDefaultValue() { return GetValue(); }

        public string LoadValue() { return GetValue(); }

        private string GetValue()
        {
            var result = Global.ServicesFrontEnd.Retrieve(Query).Assets;
            // Returns the Oid token of the last asset in the result, or "-" when the result is
            // empty. For example, with three assets the third asset's token is returned.
            return result.Count == 0 ? "-" : result[result.Count - 1].Oid.Token;
        }
    }
}
