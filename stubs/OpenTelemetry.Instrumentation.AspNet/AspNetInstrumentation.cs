// Stand-in for OpenTelemetry.Instrumentation.AspNet, which no registry serves: written from its
// callers in the web application (Telemetry/OpenTelemetryProviders.cs and
// OpenTelemetryApplicationStart.cs). TelemetryHttpModule starts one server Activity per request from
// the "OpenTelemetry.Instrumentation.AspNet" ActivitySource and stops it at the end of the request;
// AddAspNetInstrumentation makes a tracer provider listen to that source and sets the options
// (enrichment from the request, exception recording) that the module applies.
using System;
using System.Diagnostics;
using System.Web;
using OpenTelemetry.Instrumentation.AspNet;

namespace OpenTelemetry.Instrumentation.AspNet
{
	public class AspNetTraceInstrumentationOptions
	{
		public Func<HttpContextBase, bool> Filter { get; set; }
		public Action<Activity, HttpRequestBase> EnrichWithHttpRequest { get; set; }
		public Action<Activity, HttpResponseBase> EnrichWithHttpResponse { get; set; }
		public Action<Activity, Exception> EnrichWithException { get; set; }
		public bool RecordException { get; set; }
	}

	public class TelemetryHttpModule : IHttpModule
	{
		public const string ActivitySourceName = "OpenTelemetry.Instrumentation.AspNet";
		internal static readonly ActivitySource Source = new ActivitySource(ActivitySourceName);
		private static readonly object ActivityKey = new object();

		/// <summary>Set by AddAspNetInstrumentation; requests are traced only once it is set.</summary>
		public static AspNetTraceInstrumentationOptions Options { get; internal set; }

		public void Init(HttpApplication application)
		{
			application.BeginRequest += (sender, e) => OnBeginRequest(((HttpApplication)sender).Context);
			application.Error += (sender, e) => OnError(((HttpApplication)sender).Context);
			application.EndRequest += (sender, e) => OnEndRequest(((HttpApplication)sender).Context);
		}

		private static void OnBeginRequest(HttpContext context)
		{
			var options = Options;
			if (options == null)
				return;
			var contextBase = new HttpContextWrapper(context);
			// A Filter, or an enrich callback below, that throws ends this handler with the
			// exception, whereas OpenTelemetry's instrumentation catches and logs such exceptions
			// and carries on with the request.
			if (options.Filter != null && !options.Filter(contextBase))
				return;
			var request = context.Request;
			// No parent context is taken from the request's trace headers here, so the activity
			// only gets Activity.Current as its parent; the OpenTelemetry module extracts an
			// incoming parent through its text map propagator.
			var activity = Source.StartActivity(request.HttpMethod + " " + request.Path, ActivityKind.Server);
			if (activity == null)
				return;
			activity.SetTag("http.request.method", request.HttpMethod);
			activity.SetTag("url.scheme", request.Url.Scheme);
			activity.SetTag("url.path", request.Path);
			activity.SetTag("server.address", request.Url.Host);
			activity.SetTag("server.port", request.Url.Port);
			activity.SetTag("user_agent.original", request.UserAgent);
			options.EnrichWithHttpRequest?.Invoke(activity, contextBase.Request);
			context.Items[ActivityKey] = activity;
		}

		private static void OnError(HttpContext context)
		{
			var activity = context.Items[ActivityKey] as Activity;
			var exception = context.Server.GetLastError();
			var options = Options;
			if (activity == null || exception == null || options == null)
				return;
			activity.SetStatus(ActivityStatusCode.Error, exception.Message);
			activity.SetTag("error.type", exception.GetType().FullName);
			if (options.RecordException)
				activity.AddException(exception);
			options.EnrichWithException?.Invoke(activity, exception);
		}

		private static void OnEndRequest(HttpContext context)
		{
			if (!(context.Items[ActivityKey] is Activity activity))
				return;
			context.Items.Remove(ActivityKey);
			var statusCode = context.Response.StatusCode;
			activity.SetTag("http.response.status_code", statusCode);
			if (statusCode >= 500 && activity.Status == ActivityStatusCode.Unset)
				activity.SetStatus(ActivityStatusCode.Error);
			Options?.EnrichWithHttpResponse?.Invoke(activity, new HttpResponseWrapper(context.Response));
			activity.Stop();
		}

		public void Dispose() { }
	}
}

namespace OpenTelemetry.Trace
{
	public static class AspNetInstrumentationTracerProviderBuilderExtensions
	{
		public static TracerProviderBuilder AddAspNetInstrumentation(this TracerProviderBuilder builder, Action<AspNetTraceInstrumentationOptions> configure = null)
		{
			var options = new AspNetTraceInstrumentationOptions();
			configure?.Invoke(options);
			TelemetryHttpModule.Options = options;
			return builder.AddSource(TelemetryHttpModule.ActivitySourceName);
		}
	}
}
