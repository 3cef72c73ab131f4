using System;
using System.Collections.Generic;
using System.Linq;
using StructureMap;
using IDependencyResolver = System.Web.Mvc.IDependencyResolver;

namespace ElviRa.Web.Controls.Menu {

    /// <summary>
    /// Initializes the resolver to be used
    /// </summary>
    public class SmDependencyResolver : IDependencyResolver {
        /// <summary>
        /// Adapts the StructureMap container to ASP.NET MVC's IDependencyResolver.
        /// </summary>
        private readonly IContainer _container;

        public SmDependencyResolver(IContainer container) {
            _container = container;
        }

        /// <summary>
        /// This method is supposed to return an instance of the specified type
        /// </summary>
        /// <param name="serviceType">instance requested</param>
        /// <returns>Instance of requested type</returns>
        public object GetService(Type serviceType) {
            if (serviceType == null) 
                return null;

            try {
                // MVC asks for many types with no registration; TryGetInstance gives null for an
                // unregistered abstract type or interface, while concrete types can be built by
                // the container without registration.
                return serviceType.IsAbstract || serviceType.IsInterface ?
                    _container.TryGetInstance(serviceType) :
                    _container.GetInstance(serviceType);
            }
            catch {
                // MVC expects null from GetService for any type it cannot supply, so all
                // resolution errors are swallowed and it falls back to its defaults.
                return null;
            }
        }

        /// <summary>
        /// This method is supposed to return all instances registered for a type
        /// </summary>
        /// <param name="serviceType">interface type for which all the instances are required</param>
        /// <returns>all instances registered with that serviceType</returns>
        public IEnumerable<object> GetServices(Type serviceType) {
            // Errors are not caught here, unlike GetService.
            return _container.GetAllInstances(serviceType).Cast<object>();
        }
    }
}
