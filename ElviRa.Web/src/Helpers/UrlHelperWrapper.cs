/*
 * Implements IUrlHelper over an MVC UrlHelper built from the current HTTP context. Every Action
 * overload has the context manager add its values to the route dictionary before the URL is
 * generated. The generic overload turns a controller method call expression into an action name, a
 * controller name and route values. ActionLink and the route URL methods go straight to the helper
 * and bypass the context manager.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;

namespace ElviRa.Web.Helpers
{
	public class UrlHelperWrapper : IUrlHelper
	{
		private readonly UrlHelper _helper;
		private IContextManager _contextManager;

		public UrlHelperWrapper(IContextManager contextManager)
		{
			_contextManager = contextManager;
			// Built once in the constructor from HttpContext.Current, so the wrapper is bound to
			// the request that was active when it was created.
			_helper = new UrlHelper(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()));
		}

		public string Action(string actionName, string controllerName)
		{
			// A null picks the dictionary overload, the more specific one, which accepts null, and
			// not the object overload.
			return Action(actionName, controllerName, null);
		}

		public MvcHtmlString ActionLink(string linkText, string actionName, string controllerName, object routeValues, IDictionary<string, object> htmlAttributes)
		{
			// Unlike Action, this method skips the context manager, so the link carries only the
			// values given.
			return MvcHtmlString.Create(HtmlHelper.GenerateLink(_helper.RequestContext, _helper.RouteCollection, linkText, null, actionName, controllerName, new RouteValueDictionary(routeValues), htmlAttributes));
		}

		public string Action(string actionName, string controllerName, object routeValues)
		{
			// The object is read through its public properties, and a null becomes an empty
			// dictionary.
			var routes = new RouteValueDictionary(routeValues);
			_contextManager.AddContext(routes);

			return _helper.Action(actionName, controllerName, routes);
		}

		public string Action(string actionName, string controllerName, IDictionary<string, object> routeValues)
		{
			// The dictionary constructor does not accept null, so null is replaced with an empty
			// dictionary.
			var routes = routeValues == null ? new RouteValueDictionary() : new RouteValueDictionary(routeValues);
			_contextManager.AddContext(routes);

			return _helper.Action(actionName, controllerName, routes);
		}

		/// <summary>
		/// The action is the called method, the controller its class name without "Controller",
		/// and each argument becomes a route value named after its parameter.
		/// </summary>
		public string Action<TController>(Expression<Action<TController>> action)
		{
			// The expression body must be a method call; anything else throws InvalidCastException
			// here.
			var call = (MethodCallExpression)action.Body;
			var routes = new Dictionary<string, object>();
			var parameters = call.Method.GetParameters();
			for (var i = 0; i < parameters.Length; i++)
			{
				// Each argument is compiled and evaluated now, so c => c.Detail(id) with id = 5
				// stores the value 5 under the parameter's name.
				routes[parameters[i].Name] = Expression.Lambda(call.Arguments[i]).Compile().DynamicInvoke();
			}
			// A controller type named "AssetController" gives "Asset" as the controller.
			return Action(call.Method.Name, typeof(TController).Name.WithoutTrailing("Controller"), routes);
		}

		public string RouteUrl(string routeName)
		{
			return _helper.RouteUrl(routeName);
		}

		public string RouteUrl(string routeName, object routeValues)
		{
			return _helper.RouteUrl(routeName, routeValues);
		}

		public string CssPath(string path)
		{
			return path.CssPath();
		}

		public string HttpRouteUrl(string routeName, object routeValues)
		{
			return _helper.HttpRouteUrl(routeName, routeValues);
		}

		public string DefaultAction(string controller)
		{
			// Uses the route named "default-action" with the controller as its only route value.
			return _helper.RouteUrl("default-action", new {controller});
		}
	}
}
