/*
 * Resolves a FilterManager from the StructureMap context and applies the context string stored by
 * WithContext. WithContext must be called first, or the field's default is passed.
 */
using StructureMap;
using ElviRa.Web.Filters;

namespace ElviRa.Shared
{
    internal class FilterMetaFactory : IFilterMetaFactory
    {
        private string _filterMetaContext;

        public IFilterMeta GetInstance(IContext context)
        {
            return context.GetInstance<FilterManager>().WithContext(_filterMetaContext);
        }

        public void WithContext(string filterMetaContext)
        {
            _filterMetaContext = filterMetaContext;
        }
    }
}
