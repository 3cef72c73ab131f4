/*
 * Supplies default MVC filters at controller scope for the controller types that the injected type
 * definition selects. Each default is skipped when the controller class or a base class already
 * carries that attribute type, so a class overrides a default by declaring its own. Authorization
 * is required unless the controller implements IDontRequireAuthorization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Infrastructure;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controllers;
using ElviRa.Web.Framework;

namespace ElviRa.Web.IceNine.Shim {

    /// <summary>
    /// Adds default filters only when IsNotWithinElviRaWeb is true for the controller type;
    /// otherwise the list is empty.
    /// </summary>
    public class IceNineControllerFilterProvider : IFilterProvider {

        private readonly ITypeDefinition _typeDefinition;

        public IceNineControllerFilterProvider(ITypeDefinition typeDefinition) {
            _typeDefinition = typeDefinition;
        }

        /// <summary>
        /// Looks only at class-level attributes, including inherited ones; attributes on actions
        /// are not seen, and a subclass of T also counts as T.
        /// </summary>
        public static bool IsDecoratedWith<T>(ControllerBase controller) where T : FilterAttribute {
            return controller.GetType().GetCustomAttributes(typeof(T), true).Any();
        }

        public IEnumerable<Filter> GetFilters(ControllerContext controllerContext, ActionDescriptor actionDescriptor) {
            List<Filter> list = new List<Filter>();
            if (_typeDefinition.IsNotWithinElviRaWeb(controllerContext.Controller.GetType())) {
                ControllerBase controller = controllerContext.Controller;
                // Factories let each attribute be built only when it is actually added.
                AddFilterIfNotAlreadyDecorated(controller, list, () => new TrySkipIisCustomErrorsAttribute(), scope: FilterScope.Controller);
                AddFilterIfNotAlreadyDecorated(controller, list, () => new ValidateInputAttribute(false), scope: FilterScope.Controller);
                AddFilterIfNotAlreadyDecorated(controller, list, () => new NoCacheAttribute(), scope: FilterScope.Controller);
                // GetInterfaces includes interfaces implemented by base classes, so an exempt base
                // class also exempts its subclasses.
                if (!controller.GetType().GetInterfaces().Contains(typeof(IDontRequireAuthorization)))
                    AddFilterIfNotAlreadyDecorated(controller, list, () => new RequiredAuthorizationAttribute(AuthorizationType.MustBeAuthorized), 0, FilterScope.Controller);
                AddFilterIfNotAlreadyDecorated(controller, list, () => new AllowCollaboratorAccessAttribute(false), 1, FilterScope.Controller);
                AddFilterIfNotAlreadyDecorated(controller, list, () => new HandleRenderActionErrorsAttribute(), 7, FilterScope.Controller);
                AddFilterIfNotAlreadyDecorated(controller, list, () => new HandleViewResultErrorsAttribute(), 6, FilterScope.Controller);
                AddFilterIfNotAlreadyDecorated(controller, list, () => new HandleAllExceptionsAttribute(), 0, FilterScope.Controller);
                AddFilterIfNotAlreadyDecorated(controller, list, () => new HandleDataErrorAttribute(), scope: FilterScope.Controller);
                AddFilterIfNotAlreadyDecorated(controller, list, () => new HandleAssetMissingErrorAttribute(), scope: FilterScope.Controller);
                AddFilterIfNotAlreadyDecorated(controller, list, () => new HandleSecurityErrorAttribute(), scope: FilterScope.Controller);
                AddFilterIfNotAlreadyDecorated(controller, list, () => new HandleMetaErrorAttribute(), scope: FilterScope.Controller);
            }
            return list;
        }

        /// <summary>
        /// An explicit order overrides the attribute's own Order; 0, 1, 6 and 7 above place those
        /// filters relative to one another.
        /// </summary>
        private void AddFilterIfNotAlreadyDecorated<T>(ControllerBase controller, List<Filter> filters, Func<T> create, int? order = null, FilterScope scope = FilterScope.Controller) where T : FilterAttribute {
            if (!IsDecoratedWith<T>(controller)) {
                T val = create();
                // With a null order, MVC's Filter takes the order from the attribute's own Order
                // property.
                filters.Add(new Filter(val, scope, order));
            }
        }
    }
}
