/*
 * Resolver that returns one fixed value from every load method. Saving throws, reset does nothing,
 * and it never reports a change or a pending value.
 */
namespace ElviRa.Web.Filters.Resolvers
{
    public class ReadOnlyValueResolver : IFilterResolver, IFilterValueLoader, IFilterValueSaver
    {
        private readonly string _value;

        public ReadOnlyValueResolver(string name, string value)
        {
            Name = name;
            // The value is converted once, here, so every load returns that same converted string.
            _value = Helper.Convert(value);
        }

        public string Name { get; private set; }
        public bool IsRemovable { get { return true; } }
        public string LoadValue() { return _value; }
        public string LoadCurrentValue() { return _value; }
        public string LoadDefaultValue() { return _value; }

        public void SaveValue(string value)
        {
            throw new System.NotSupportedException();
        }

        public void ResetValue()
        {
        }

        public bool HasChanged()
        {
            return false;
        }

        public bool HasPending()
        {
            return false;
        }
    }
}
