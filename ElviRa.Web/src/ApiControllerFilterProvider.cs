/*
 * Supplies Web API filters for each action. Controllers that are defined outside ElviRa.Web,
 * belong to an ElviRa module and do not implement IDontRequireAuthorization get an
 * AuthorizeApiAttribute. Every other controller gets an empty filter list.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using ElviRa.Infrastructure;
using ElviRa.Web.Framework;

namespace ElviRa.Web
{
    public class ApiControllerFilterProvider : IFilterProvider
    {
        private readonly ITypeDefinition _typeDefinition;

        public ApiControllerFilterProvider(ITypeDefinition typeDefinition)
        {
            _typeDefinition = typeDefinition;
        }
        
        public IEnumerable<FilterInfo> GetFilters(HttpConfiguration configuration, HttpActionDescriptor actionDescriptor)
        {
            var filters = new List<FilterInfo>();
            var controllerType = actionDescriptor.ControllerDescriptor.ControllerType;
            // All three checks must pass. A module controller can opt out of the filter just by
            // implementing the marker interface.
            if (_typeDefinition.IsNotWithinElviRaWeb(controllerType) &&
                _typeDefinition.IsElviRaModule(controllerType) &&
                !_typeDefinition.Implements<IDontRequireAuthorization>(controllerType))
            {
                var filter = new AuthorizeApiAttribute();
                // Controller scope makes the filter apply to every action of that controller. Each
                // GetFilters call creates a fresh attribute instance.
                filters.Add(new FilterInfo(filter, FilterScope.Controller));
            }
            return filters;
        }
    }
}
