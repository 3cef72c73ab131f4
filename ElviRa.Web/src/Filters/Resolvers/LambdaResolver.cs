/*
 * Read-only resolver whose value comes from a configured delegate, which is called again on every
 * load. Saving throws and reset does nothing. It never has a pending value, and HasChanged reports
 * the configured MimicChanged flag.
 */
using System;
    
namespace ElviRa.Web.Filters.Resolvers
{
    public class LambdaResolver : IFilterResolver, IFilterValueLoader, IFilterValueSaver
    {
        private readonly string _name;
        /// <summary>
        /// Invoked on every load with no caching. A null GetValue fails with a
        /// NullReferenceException at load time.
        /// </summary>
        private readonly Func<string> _getValue;
        private readonly Configuration _configuration;

        public LambdaResolver(Configuration configuration)
        {
            _name = configuration.Name;
            _getValue = configuration.GetValue;
            _configuration = configuration;
        }

        public class Configuration
        {
            public bool MimicChanged { get; set; }
            public string Name { get; set; }
            public Func<string> GetValue { get; set; }
        }

        public string LoadValue()
        {
            return LoadCurrentValue();
        }

        public string LoadDefaultValue()
        {
            // There is no default; only the delegate supplies a value.
            return null;
        }

        public string LoadCurrentValue()
        {
            return _getValue();
        }

        public void SaveValue(string value)
        {
            throw new NotSupportedException("Context FilterResolver is read-only.  Attempting to save a value is not valid.");
        }

        public void ResetValue()
        {
        }

        public bool HasChanged()
        {
            return _configuration.MimicChanged;
        }

        public bool HasPending()
        {
            return false;
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Callers see this resolver as not removable.
        /// </summary>
        public bool IsRemovable
        {
            get { return false; }
        }

    }
}
