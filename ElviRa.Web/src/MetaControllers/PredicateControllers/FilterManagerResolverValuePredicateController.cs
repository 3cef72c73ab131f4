/*
 * Looks up a filter resolver by the entity's ResolverKey in the injected filter meta. It returns
 * the resolver's loaded value parsed as a boolean.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.Web.Filters;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class FilterManagerResolverValuePredicateController : IPredicateController, INeedEntity, INeedFilterMeta
    {
        private FilterManagerResolverValuePredicate _entity;
        private IFilterMeta _filterMeta;

        public bool Evaluate()
        {
            IFilterResolver resolver = _filterMeta.GetResolver(_entity.ResolverKey);
            string value = resolver.LoadValue();
            // Boolean.Parse accepts only "True" or "False", ignoring case and surrounding
            // whitespace. A null value throws ArgumentNullException, and other text such as "1"
            // throws FormatException instead of yielding false.
            bool value1 = Boolean.Parse(value);

            return value1;
        }

        public IEntity Entity
        {
            set { _entity = (FilterManagerResolverValuePredicate) value; }
        }

        public IFilterMeta FilterMeta
        {
            set { _filterMeta = value; }
        }
    }
}
