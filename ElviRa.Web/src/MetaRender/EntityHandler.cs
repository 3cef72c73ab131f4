/*
 * Handles requests for a single entity. Parameters are read, cacheability is set, and the
 * parameters go through the processor pipeline; when rendering is wanted, pipeline errors are
 * rendered before the entity's HTML. InternalRenderHTML looks up the entity and lets the UI
 * factory build its top-level renderer, handing the request parameters to every part that takes
 * parameters. It then injects dependencies and renders with the resolved script site. Any
 * exception is rendered as an exception gadget instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using ElviRa.EntityStorage;
using ElviRa.ServiceLocator;
using ElviRa.Web.Gadgets;
using Gadget = ElviRa.Web.Gadgets.Gadget;
using ElviRa.Web.Util;
using ElviRa.Web.Controls;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Injection;

namespace ElviRa.Web.MetaRender
{
	public class EntityHandler : BaseUIHandler {
		/// <summary>
		/// Each entry becomes a query parameter on ~/entity.v1; keys and values must be strings, or
		/// the casts throw.
		/// </summary>
		public static V1Url EntityHref(IDictionary parameters) {
			V1Url url = new V1Url("~/entity.v1");
			foreach (DictionaryEntry entry in parameters)
					url.SetParameter((string) entry.Key, (string)entry.Value);
			return url;
		}
        protected override void InternalProcessRequest(HttpContext context) {
            IDictionary parameters = GetParameters(context);
            SetCacheability(context, parameters);
            IEnumerable<Exception> parameterExceptions = ParameterProcessorPipeline.Process(parameters);

            if(ShouldRender(parameters)) {
                Gadget.RenderErrors(parameterExceptions, Locator.Resolve<IScriptSite>());
                RenderHTML(parameters, context.Response.Output, NeedPage(parameters));
            }
        }

		protected override void InternalRenderHTML(IDictionary inputParameters, HtmlTextWriter writer) {
			try {
				string entityId = (string) inputParameters["Entity"];
				var entity = GetEntity(entityId);
				// The callback runs for the parts the factory processes, so nested renderers that
				// take parameters all receive the same request dictionary.
				var rend = (ITopLevelRenderable)UIFactory.Default.ProcessEntity(entity, (e, r, c) => {
					var iTakeParameters = r as ITakeParameters;
					if (iTakeParameters != null) 
						iTakeParameters.Parameters =inputParameters;
				});
				UIFactory.Default.InjectDependencies(rend);
				rend.Render(writer, Locator.Resolve<IScriptSite>());
			} catch(Exception e) {
				ExceptionGadget.CreateException(e, null).Render(writer);
			}
		}

		private IEntity GetEntity(string entityId) {
            IEntitySpace entitySpace = Global.UserEntitySpace;
		    // The user entity space is tried first and the system space is the fallback; if
		    // neither has the id, the exception is caught by InternalRenderHTML.
		    if (!entitySpace.Exists(entityId)) {
                entitySpace = Global.SystemEntitySpace;
		    }
            if (!entitySpace.Exists(entityId)) {
                throw new Exception("Invalid Entity.");
            }
		    return entitySpace.Get<IEntity>(entityId);
		}
	}
}
