/*
 * Maps MVC controller names to types and creates the controllers through the service locator. A
 * name is looked up in a process-wide, lazily built, case-insensitive index of concrete
 * IController types from the relevant loaded assemblies. The candidates are then filtered by
 * namespace, and more than one survivor raises an exception listing them all. Namespaces are tried
 * in order: the route's own, then the builder's defaults, then all of them. The activator loads
 * form and query-string values into the request entity space before asking the locator for the
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web.Mvc;
using System.Web.Routing;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controllers;
using ElviRa.Web.Util;

namespace ElviRa.Web.IceNine {
    /// <summary>
    /// Finds controller types only in ElviRa.Web and ElviRa.Module* assemblies and builds them
    /// through the service locator.
    /// </summary>
    public class IceNineControllerFactory : DefaultControllerFactory {

        /// <summary>
        /// The only instance, since the constructor is private.
        /// </summary>
        public static readonly IControllerFactory Instance = new IceNineControllerFactory();

        /// <summary>
        /// Static, so the type index is built once per process and shared by every request.
        /// </summary>
        private static readonly ControllerTypeCache _staticControllerTypeCache = new ControllerTypeCache();

        private IceNineControllerFactory() : base(new IceNineControllerActivator()) { }

        protected override Type GetControllerType(RequestContext requestContext, string controllerName) {
            return GetControllerType(requestContext.RouteData, controllerName);
        }

        private static Type GetControllerType(RouteData routeData, string controllerName) {
            return GetControllerType(routeData.DataTokens, routeData.Route, controllerName);
        }

        /// <summary>
        /// A null result means no controller was found. If the route names namespaces, nothing
        /// matches there, and UseNamespaceFallback is false, null comes back and no wider search
        /// happens.
        /// </summary>
        private static Type GetControllerType(IDictionary<string, object> dataTokens, RouteBase route, string controllerName) {
            object routeNamespaces = null;

            if(dataTokens.TryGetValue("Namespaces", out routeNamespaces)) {
                IEnumerable<string> namespaces = routeNamespaces as IEnumerable<string>;
                if(namespaces != null && namespaces.Any()) {
                    Type requiredController = GetControllerTypeWithinNamespaces(route, controllerName, namespaces);
                    // Because of short-circuit evaluation, the fallback flag is read only when no
                    // type matched.
                    if(requiredController != null || false.Equals(dataTokens["UseNamespaceFallback"])) {
                        return requiredController;
                    }
                }
            }

            HashSet<string> dns = ControllerBuilder.Current.DefaultNamespaces;
            if(dns.Count > 0) {
                Type defaultController = GetControllerTypeWithinNamespaces(route, controllerName, dns);
                if(defaultController != null) {
                    return defaultController;
                }
            }

            // A null namespace list lets every type with this controller name match.
            return GetControllerTypeWithinNamespaces(route, controllerName, null);
        }

        private static Type GetControllerTypeWithinNamespaces(RouteBase route, string controllerName, IEnumerable<string> namespaces) {
            IEnumerable<Type> matchingTypes = _staticControllerTypeCache.GetControllerTypes(controllerName, namespaces);
            try {
                // SingleOrDefault returns null for no match and throws InvalidOperationException
                // for two or more; that exception is replaced by one that lists every match.
                return matchingTypes.SingleOrDefault();
            } catch(InvalidOperationException) {
                throw CreateAmbiguousControllerException(route, controllerName, matchingTypes);
            }
        }

        private static InvalidOperationException CreateAmbiguousControllerException(RouteBase route, string controllerName, IEnumerable<Type> matchingTypes) {
            StringBuilder typeList = new StringBuilder();
            // The lazy query is enumerated again here with the same name and namespace filter, so
            // the listing shows exactly the ambiguous types.
            foreach(Type matchedType in matchingTypes) {
                string controllerAQName = matchedType.AssemblyQualifiedName;
                Assembly assembly = matchedType.Assembly;
                // Types from the GAC are labelled GAC instead of with a file path.
                string assemblyLocation = assembly.GlobalAssemblyCache ? "GAC" : matchedType.Assembly.Location;
                typeList.Append("\n" + controllerAQName + "\n   from " + assemblyLocation);
            }

            Route castRoute = route as Route;
            // Only a Route exposes a URL, so other RouteBase kinds get the shorter message.
            string message = castRoute != null
              ? string.Format(CultureInfo.CurrentUICulture, "Ambiguous Controller name {0} (route = {1}); matched {2}", controllerName, castRoute.Url, typeList)
              : string.Format(CultureInfo.CurrentUICulture, "Ambiguous Controller name {0}; matched {1}", controllerName, typeList);

            return new InvalidOperationException(message);
        }

        private class IceNineControllerActivator : IControllerActivator {

            public IController Create(RequestContext requestContext, Type controllerType) {

                // Runs on every creation and before resolution, so the form and query-string
                // values are loaded even if creating the controller then fails.
                new RequestParameterBuilder(
                    ServiceLocator.Locator.Resolve<IEntitySpaceManager>().GetRequestEntitySpace()
                ).LoadParameters(new [] { requestContext.HttpContext.Request.Form, requestContext.HttpContext.Request.QueryString });

                try {
                    // Any resolution failure is rethrown as InvalidOperationException naming the
                    // type, with the original kept as the inner exception.
                    return ServiceLocator.Locator.Resolve<IController>(controllerType);
                } catch(Exception cause) {
                    throw new InvalidOperationException("Cannot create " + controllerType, cause);
                }
            }

        }

        private sealed class ControllerTypeCache {

            /// <summary>
            /// Lazy's default mode builds the lookup only once, even under concurrent first access;
            /// indexing the lookup with an unknown name yields an empty sequence rather than an
            /// error.
            /// </summary>
            private Lazy<ILookup<string, Type>> _cache = new Lazy<ILookup<string, Type>>(EnsureInitialized);

            private static ILookup<string, Type> EnsureInitialized() =>
                TypeCacheUtil.GetConcreteControllerImplementations().ToLookup(ControllerName, StringComparer.OrdinalIgnoreCase);

            private static string ControllerName(Type t) => t.Name.WithoutTrailing("Controller");

            private static string GetNamespace(Type t) => t.Namespace ?? string.Empty;

            public IEnumerable<Type> GetControllerTypes(string controllerName, IEnumerable<string> namespaces) =>
                _cache.Value[controllerName].Where(type => AnyNamespaceMatch(namespaces, GetNamespace(type)));

            private static bool AnyNamespaceMatch(IEnumerable<string> requestedNamespaces, string targetNamespace) {
                if (requestedNamespaces == null) return true;
                return requestedNamespaces.Any(requestedNamespace => IsNamespaceMatch(requestedNamespace, targetNamespace));
            }

            private static bool IsNamespaceMatch(string requestedNamespace, string targetNamespace) {
                if (requestedNamespace == null) return false;
                // An empty requested namespace matches any namespace.
                if (requestedNamespace.Length == 0) return true;

                if (!requestedNamespace.EndsWithIgnoringCase(".*"))
                    return requestedNamespace.EqualsIgnoringCase(targetNamespace);

                requestedNamespace = requestedNamespace.Substring(0, requestedNamespace.Length - ".*".Length);
                if (!targetNamespace.StartsWithIgnoringCase(requestedNamespace)) return false;

                // With the .* removed, the prefix must end at a dot or at the end of the name:
                // ElviRa.Web.* matches ElviRa.Web and ElviRa.Web.Controllers but not
                // ElviRa.WebTools.
                if ((requestedNamespace.Length != targetNamespace.Length) && (targetNamespace[requestedNamespace.Length] != '.')) return false;

                return true;
            }

        }

        private static class TypeCacheUtil {

            public static IEnumerable<Type> GetConcreteControllerImplementations() =>
                GetRelevantAssemblies().SelectMany(ConcreteControllerImplementations);

            /// <summary>
            /// Only assemblies already loaded when the lookup is first built are scanned; the
            /// cached lookup does not see assemblies loaded later.
            /// </summary>
            private static IEnumerable<Assembly> GetRelevantAssemblies() =>
                AppDomain.CurrentDomain.GetAssemblies().Where(IsRelevant);

            private static readonly string[] RelevantAssemblyNames = {
                $"ElviRa.Web"
            };

            /// <summary>
            /// Exact name ElviRa.Web, or any name starting with ElviRa.Module under ordinal
            /// comparison.
            /// </summary>
            private static bool IsRelevant(Assembly asm) =>
                RelevantAssemblyNames.Contains(asm.GetName().Name) || asm.GetName().Name.StartsWithOrdinal("ElviRa.Module");
            /// <summary>
            /// On Mono a module type whose base is missing from its framework (ElviRa.Module's SAML types) does
            /// not load; such a type is no controller, and the module's other types still count.
            /// </summary>
            static IEnumerable<Type> ConcreteControllerImplementations(Assembly asm) => asm.LoadableTypes().Where(IsConcreteControllerImplementation);

            /// <summary>
            /// Interfaces report IsAbstract as true, so only instantiable classes pass.
            /// </summary>
            static bool IsConcreteControllerImplementation(Type type) => !type.IsAbstract && typeof(IController).IsAssignableFrom(type);

        }

    }

}
