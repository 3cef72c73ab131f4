using StructureMap;
using ElviRa.Web.Filters;

namespace ElviRa.Shared
{
    /// <summary>
    /// Builds filter metadata from a StructureMap context, optionally for a named filter context.
    /// </summary>
    interface IFilterMetaFactory
    {
        IFilterMeta GetInstance(IContext context);

        /// <summary>
        /// Set the string if using a special filter context
        /// </summary>
        void WithContext(string filterMetaContext);
    }
}
