/*
 * Serves as the abstract base for HTTP handlers that answer UI requests. ProcessRequest
 * authenticates the caller, then hands control to the subclass's InternalProcessRequest, and turns
 * any exception into a small HTML error page with a matching status code. Subclasses read request
 * input through GetParameters, which merges a Lson-parsed body with Lson-parsed query-string
 * values and records every leaf value in the telemetry context. Flags in that dictionary then
 * drive caching, whether anything is rendered, and whether the output is wrapped in a full page.
 * RenderHTML does that wrapping around the subclass's InternalRenderHTML.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using OpenTelemetry;
using ElviRa.Contract;
using ElviRa.EventTracing;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Web.Config;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web {
	public abstract class BaseUIHandler : IHttpHandler {
		protected abstract void InternalProcessRequest(HttpContext context);

		/// <summary>
		/// Returning false makes ASP.NET create a new handler for each request instead of pooling
		/// one, so subclasses may keep per-request state in fields.
		/// </summary>
		public bool IsReusable => false;

		protected static string LocalHostName {
			get {
				return Configuration.GetString("LocalHostName", null);
			}
		}

		protected static int LocalHostPort {
			get {
				return Configuration.GetInt("LocalHostPort", -1);
			}
		}

		protected static string LocalHostScheme {
			get {
				return Configuration.GetString("LocalHostScheme", null);
			}
		}

		/// <summary>
		/// Leaves the html element open after writing the doctype, head and body, so each call must
		/// be paired with RenderPagePostStub, whose RenderEndTag closes it.
		/// </summary>
		protected static void RenderPagePreStub(HtmlTextWriter writer) {
			IApplicationSettings ApplicationSettings = Locator.Resolve<IApplicationSettings>();
			writer.WriteLine(ApplicationSettings.Doctype());
			writer.RenderBeginTag(HtmlTextWriterTag.Html);

			HeadControl control = new HeadControl();
			HtmlGenericControl body = new HtmlGenericControl("body");
			// The tagger gets the head and body controls before either is rendered, so whatever it
			// adds appears in the output.
			Locator.Resolve<IDocumentTagger>().TagDocument(control, body);

			control.RenderControl(writer);
			body.RenderControl(writer);
		}

		protected static void RenderPagePostStub(HtmlTextWriter writer) {
			writer.RenderEndTag();
		}

		public void ProcessRequest(HttpContext context) {
			// Without this, IIS could replace the error body written by ErrorResponse with its own
			// error page for non-success status codes.
			context.Response.TrySkipIisCustomErrors = true;
			try {
				// An unauthenticated caller gets a ClientHttpException here, which the first catch
				// below turns into a 403 page before any subclass code runs.
				Authenticate();
				InternalProcessRequest(context);
			} catch (ClientHttpException ex) {
				ErrorResponse(context.Response, ex.StatusCode, ex.Message, ex.InnerException);
			} catch (System.Threading.ThreadAbortException) {
				// Response.End() raises this intentionally; it is a normal case
			} catch (Exception ex) {
				// Only unexpected exceptions are logged; ClientHttpException is treated as an
				// expected client-facing outcome.
				Global.Log(ex);
				ErrorResponse(context.Response, HttpStatusCode.InternalServerError, "Server Error", ex);
			}
		}

		/// <summary>
		/// Virtual so a handler can replace or relax the login requirement.
		/// </summary>
		protected virtual void Authenticate() {
			Security.Login();
			if (!Security.IsLoggedIn) {
				throw new ClientHttpException(HttpStatusCode.Forbidden);
			}
		}

		/// <summary>
		/// True only when Accept names exactly one type and it is "application/json"; for example
		/// "application/json, text/html" gives false.
		/// </summary>
		protected static bool WantsJSON(HttpContext context) {
			var httpRequest = context.Request;
			var accepts = httpRequest.AcceptTypes;
			return accepts != null && accepts.Length == 1 && accepts[0] == "application/json";
		}

		private static void ErrorResponse(HttpResponse response, HttpStatusCode errorcode, string errortext, Exception ex) {
			// Discards output the subclass already wrote, so the error page is not appended to
			// partial content.
			response.ClearContent();
			response.StatusCode = (int)errorcode;
			response.ContentType = "text/html";
			response.Write("<div class=error>\n");
			response.Write("<h3 class=title>" + errortext + "</h3>\n");
			response.Write("</div>\n");
		}

		/// <summary>
		/// The body is parsed only when it is non-empty and not multipart, and its top level must
		/// parse to a dictionary. Query values are written afterwards, so they replace body keys of
		/// the same name: body {a:1} with ?a=2 yields a from the query.
		/// </summary>
		protected static IDictionary GetParameters(HttpContext context) {
			IDictionary parameters;
			if (context.Request.ContentLength > 0 && !context.Request.ContentType.Contains("multipart/form-data")) {
				using (TextReader reader = new System.IO.StreamReader(context.Request.InputStream, context.Request.ContentEncoding)) {
					parameters = (IDictionary)Lson.Default.Parse(reader);
				}
			} else {
				parameters = new Hashtable(context.Request.QueryString.Count);
			}
			foreach (string key in context.Request.QueryString) {
				parameters[key] = Lson.Default.Parse(context.Request.QueryString[key]);
			}
			TraceDictionary(parameters, "v1.ui");

			return parameters;
		}

		/// <summary>
		/// Flattens nested values into dotted keys. For example {items:[{name:"x"}]} is recorded as
		/// "v1.ui.items._0.name" = "x".
		/// </summary>
		private static void TraceDictionary(IDictionary dictionary, string prefix) {
			foreach (DictionaryEntry param in dictionary) {
                TraceValue(prefix + "." + param.Key, param.Value);
			}
		}
		
		private static void TraceList(IList list, string prefix) {
			for (int i = 0; i < list.Count; i++) 
                TraceValue(prefix + "._" + i, list[i]);
		}

        private static void TraceValue(string key, object value) {
            if (value is IDictionary)
                TraceDictionary((IDictionary)value, key);
            else if (value is IList)
                TraceList((IList)value, key);
            else {
                TelemetryTransactionTrace.AddContext(key, value);
            }
        }

		/// <summary>
		/// A request carrying a cachekey is treated as versioned and cached privately for a year;
		/// without one, caching is disabled.
		/// </summary>
		protected static void SetCacheability(HttpContext context, IDictionary parameters) {
			if (parameters["cachekey"] == null) {
				context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
			} else {
				context.Response.Cache.SetCacheability(HttpCacheability.Private);
				context.Response.Cache.SetMaxAge(TimeSpan.FromDays(365));
			}
		}

		/// <summary>
		/// Both flags are decided by presence alone; the value itself is never examined.
		/// </summary>
		protected static bool ShouldRender(IDictionary parameters) {
			return parameters["norender"] == null;
		}

		protected static bool NeedPage(IDictionary parameters) {
			return parameters["aspage"] != null;
		}

		/// <summary>
		/// The writer is disposed when rendering finishes, whether or not the page stubs were
		/// written.
		/// </summary>
		protected void RenderHTML(IDictionary parameters, TextWriter output, bool needPage) {
			using (HtmlTextWriter writer = new V1HtmlTextWriter(output)) {
				if (needPage) {
					RenderPagePreStub(writer);
				}

				InternalRenderHTML(parameters, writer);

				if (needPage) {
					RenderPagePostStub(writer);
				}
			}
		}

		/// <summary>
		/// Renders nothing by default; subclasses override it to produce content.
		/// </summary>
		protected virtual void InternalRenderHTML(IDictionary parameters, HtmlTextWriter writer) {
		}
	}
}
