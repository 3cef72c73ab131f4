using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using ElviRa.Utility;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using ElviRa.Web.EventTracing;
using ElviRa.EventTracing;

namespace ElviRa.Web.Gadgets
{
    /// <summary>
    /// Handler for gadgets and their related ajax actions
    /// </summary>
    public class UIHandler : BaseUIHandler
    {
        /// <summary>
        /// Processes the request.
        /// This creates the gadget and passes back the rendered HTML/ajax result.
        /// </summary>
        /// <param name="context"> Gives access to the headers and the output writer.</param>
        protected override void InternalProcessRequest(HttpContext context)
        {
            var parameters = new GadgetParameters(GetParameters(context));

            // Exceptions from parameter processing are collected rather than thrown, so what
            // happens to them depends on which response branch runs.
            var exceptions = ParameterProcessorPipeline.Process(parameters).ToList();

            SetTransactionName(parameters);
            SetCacheability(context, parameters);
            if (ShouldRender(parameters))
            {
                // In the render path errors are only logged; the gadget still renders.
                parameters.Gadget.LogError(exceptions);
                if (WantsJSON(context))
                {
                    context.Response.ContentType = "application/json";
                    var writer = new JsonWriter(context.Response.Output);
                    ((IJsonSerializable) parameters.Gadget).Serialize(writer);
                }
                else
                {
                    RenderHTML(parameters, context.Response.Output, NeedPage(parameters));
                }
            }
            else if (parameters["showErrors"] != null || parameters["showChanges"] != null)
            {
                context.Response.ContentType = "application/json";
                // Status 500 when any processing exception occurred, even if only changes were
                // asked for.
                context.Response.StatusCode = exceptions.Any() ? 500 : 200;
                var o = new JsonWriter(context.Response.Output);
                var dict = new System.Collections.Specialized.ListDictionary();
                var loc = ServiceLocator.Locator.Resolve<ILocalizer>();
                var urlResolver = ServiceLocator.Locator.Resolve<IUrlResolver>();

                if (parameters["showErrors"] != null)
                {
                    var ex = exceptions.Select(exception => loc.Resolve(exception.Message)).ToList();
                    dict["Exceptions"] = ex;
                }
                if (parameters["showChanges"] != null && parameters["ChangedAssets"] != null)
                {
                    dict["ChangedAssets"] =
                        ((IEnumerable<string>) parameters["ChangedAssets"]).Select(oid => new { Oid = oid, Url = urlResolver.DetailPath(oid) }).ToList();
                }
                // Failed assets are reported whenever present, with showErrors or showChanges
                // alone.
                if (parameters["FailedAssets"] != null)
                {
                    dict["FailedAssets"] = ((IEnumerable<string>) parameters["FailedAssets"]).ToList();
                }
                o.Write(dict);
            }
            else
            {
                // With no render and no report requested, a single exception is rethrown as is and
                // several are wrapped; none means an empty response.
                if (exceptions.Count() == 1)
                {
                    throw exceptions.First();
                }
                if (exceptions.Any())
                {
                    throw new MultipleException(exceptions);
                }
            }
        }

        private static void SetTransactionName(GadgetParameters parameters)
        {
            string gadgetType;
            try
            {
                // Reading GadgetType may throw for an unknown gadget; "_none_" keeps the telemetry
                // call from failing the request.
                gadgetType = parameters.GadgetType.Name;
            }
            catch
            {
                gadgetType = "_none_";
            }

            var gadgetEventSource = ServiceLocator.Locator.Resolve<GadgetEventSource>();
            gadgetEventSource.GadgetLoadedEvent(gadgetType);
            TelemetryTransactionTrace.AddContext("v1.ui.gadgetType", gadgetType);
        }

        /// <summary>
        /// Calls gadget.render with the context's response.output as the writer.
        /// </summary>
        /// <param name="parameters"> All the information the gadget needs.</param>
        /// <param name="writer">The output writer.</param>
        protected override void InternalRenderHTML(IDictionary parameters, HtmlTextWriter writer)
        {
            ((ITopLevelRenderable) ((GadgetParameters) parameters).Gadget).Render(writer, ServiceLocator.Locator.Resolve<IScriptSite>());
        }

        /// <summary>
        /// The URL used to load this gadget. Uses the parameters to invoke the UIHandler with the discovered parameters.
        /// </summary>
        /// <param name="parameters">The custom information the gadget needs. </param>
        /// <returns>A well formed URL </returns>
        public static V1Url GadgetHref(IDictionary parameters)
        {
            var url = new V1Url("~/ui.v1");
            foreach (DictionaryEntry d in parameters)
            {
                // Keys and values must be strings or the cast throws InvalidCastException.
                url.SetParameter(((string) d.Key), (string) d.Value);
            }
            return url;
        }
    }
}
