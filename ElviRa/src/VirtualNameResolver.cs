namespace ElviRa
{
    /// <summary>
    /// Associates two name resolvers so that name lookups look at both of them,
    /// giving priority to the second one.  The second one is usually the "builtins".
    /// </summary>
    public class VirtualNameResolver : INameResolver
    {
        private readonly INameResolver _resolver1;
        private readonly INameResolver _resolver2;

        public VirtualNameResolver(INameResolver resolver1, INameResolver resolver2)
        {
            _resolver1 = resolver1;
            _resolver2 = resolver2;
        }

        public object ResolveName(string name)
        {
            try
            {
                // The first resolver is tried first, despite the summary; the second is used only
                // when the first throws MetaException.
                return _resolver1.ResolveName(name);
            }
            catch (MetaException ex1)
            {
                try
                {
                    return _resolver2.ResolveName(name);
                }
                catch (MetaException ex2)
                {
                    // Both failures are kept as inner exceptions. Errors other than MetaException
                    // pass straight through.
                    throw new MetaException("Unknown token", name, new MultipleException(new[] { ex1, ex2 }));
                }
            }
        }

        /// <summary>
        /// The indexer falls back on null, not on an exception, unlike ResolveName.
        /// </summary>
        public object this[string name] => _resolver1[name] ?? _resolver2[name];
    }
}
