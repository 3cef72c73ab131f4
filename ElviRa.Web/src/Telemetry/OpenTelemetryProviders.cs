/*
 * Builds the OpenTelemetry trace and metric providers for the web application. Both builders take
 * their resource description from one shared lazy ResourceBuilder, so the service attributes are
 * worked out once, on the first build. The tracer records outgoing HTTP calls, ASP.NET requests
 * and two named activity sources. Both providers export over OTLP with HTTP/protobuf, and add a
 * console exporter writing to debug output when configuration turns it on. Each provider is
 * returned to the caller and not kept here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Web;
using OpenTelemetry;
using OpenTelemetry.Exporter;
using OpenTelemetry.Instrumentation.AspNet;
using OpenTelemetry.Instrumentation.Http;
using OpenTelemetry.Metrics;
using OpenTelemetry.Resources;
using OpenTelemetry.Trace;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Utility.Diagnostics;
using ElviRa.Web.Config;
using ElviRa.Web.Util;

namespace ElviRa.Web.Telemetry
{
    /// <summary>
    /// Builds the trace and metric providers, which share one lazily built resource description.
    /// </summary>
    public static class OpenTelemetryProviders
    {
        /// <summary>
        /// Lazy, so the service locator is called only when a provider is first built, after
        /// services are registered.
        /// </summary>
        private static readonly Lazy<ResourceBuilder> resourceBuilder = new Lazy<ResourceBuilder>(() =>
            ResourceBuilder.CreateEmpty()
                .AddTelemetrySdk()
                .AddAttributes(new Dictionary<string, object>
                {
                    { "service.namespace", Locator.Resolve<IWebApplicationConfiguration>().ServerBaseUrl },
                    { "service.name", Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyProductAttribute>().Product },
                    { "service.version", Locator.Resolve<IEnvironment>().Version },
                    { "service.instance.id", Locator.Resolve<IEnvironment>().InstanceName },
                    { "deployment.environment", OpenTelemetryConfig.DeploymentEnvironment}
                 })
                .AddEnvironmentVariableDetector());

        /// <summary>
        /// Spans are named after the request path, which keeps the query string out of span names.
        /// </summary>
        private static void EnrichWithHttpRequest(Activity activity, HttpRequestBase request) => activity.DisplayName = request.Path;

        /// <summary>
        /// Applies a builder step only when the condition holds, so the fluent chain is not broken.
        /// </summary>
        private static B If<B>(this B builder, bool cond, Func<B, B> func) => cond ? func(builder) : builder;

        /// <summary>
        /// Subscribes the tracer to the activity source named by
        /// Tracing.AgilitySqlActivitySourceName; activities from sources that are not added are not
        /// recorded by this provider.
        /// </summary>
        private static TracerProviderBuilder AddSqlClientActivitySource(this TracerProviderBuilder builder)
        {
            builder.AddSource(Tracing.AgilitySqlActivitySourceName);
            // Returns the same builder so the step can sit inside the fluent chain of
            // BuildTracerProvider.
            return builder;
        }

        /// <summary>
        /// Subscribes the tracer to the source named by
        /// Tracing.AgilityBackgroundActivitySourceName, in the same way as the method above.
        /// </summary>
        private static TracerProviderBuilder AddBackgroundActivitySource(this TracerProviderBuilder builder)
        {
            builder.AddSource(Tracing.AgilityBackgroundActivitySourceName);
            return builder;
        }

        public static TracerProvider BuildTracerProvider()
        {
            // The console step goes through If; when IsConsoleExporterEnabled is false, the
            // builder passes unchanged to Build, leaving OTLP as the only exporter.
            return Sdk.CreateTracerProviderBuilder()
            .SetResourceBuilder(resourceBuilder.Value)
            .AddHttpClientInstrumentation(opts => opts.RecordException = true)
            .AddAspNetInstrumentation(opts =>
            {
                opts.EnrichWithHttpRequest = EnrichWithHttpRequest;
                // Failed requests get their exception recorded on the span, as the HttpClient step
                // also does.
                opts.RecordException = true;
            })
            .AddSqlClientActivitySource()
            .AddBackgroundActivitySource()
            .AddOtlpExporter(opts => opts.Protocol = OtlpExportProtocol.HttpProtobuf)
            .If(OpenTelemetryConfig.IsConsoleExporterEnabled, builder => builder.AddConsoleExporter(opts => opts.Targets = ConsoleExporterOutputTargets.Debug))
            .Build();
        }


        public static MeterProvider BuildMeterProvider()
        {
            // The only metric source added here is .NET runtime instrumentation.
            var builder = Sdk.CreateMeterProviderBuilder()
              .SetResourceBuilder(resourceBuilder.Value)
              .AddRuntimeInstrumentation();

            builder.AddOtlpExporter(opts => opts.Protocol = OtlpExportProtocol.HttpProtobuf);
            // This is the same console-exporter condition as in the tracer, written as a plain if
            // rather than the If helper.
            if (OpenTelemetryConfig.IsConsoleExporterEnabled)
            {
                builder.AddConsoleExporter(opts =>
                {
                    opts.Targets = ConsoleExporterOutputTargets.Debug;
                });
            }
            return builder.Build();
        }       
    }
}
