/*
 * Maps unhandled Web API exceptions to HTTP responses. ExceptionHandlingStrategy assigns each
 * exception type a status code, a message builder and a logging flag, and caches the chosen
 * strategy in the request's properties so the logger and the handler agree.
 * UnhandledExceptionLogger logs the exception with a new GUID reference and stores that reference
 * on the request; UnhandledExceptionHandler then writes a JSON body whose errors array holds the
 * message and, when set, the reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web.Http;
using System.Web.Http.ExceptionHandling;
using System.Web.Http.Results;
using ElviRa.Localization;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Extensions;

namespace ElviRa.Web.WebApi
{
	class ExceptionHandlingStrategy
	{
		public ExceptionHandlingStrategy(HttpStatusCode statusCode, Func<Exception, string> errorMessage, bool shouldLog)
		{
			StatusCode = statusCode;
			ErrorMessage = errorMessage;
			ShouldLog = shouldLog;
		}

		/// <summary>
		/// Validation-style errors give a fixed "Bad Request" text and are logged; domain errors
		/// give a localized message and are not logged; anything else falls to the Exception entry
		/// as a logged 500 with a generic message.
		/// </summary>
		static readonly IDictionary<Type, ExceptionHandlingStrategy> Strategies = new Dictionary<Type, ExceptionHandlingStrategy>
		{
			{ typeof(PlatformServices.ConfigurationException), new ExceptionHandlingStrategy(HttpStatusCode.NotFound, Localize, false) },
			{ typeof(ArgumentException), new ExceptionHandlingStrategy(HttpStatusCode.BadRequest, BadRequest, true) },
			{ typeof(FormatException), new ExceptionHandlingStrategy(HttpStatusCode.BadRequest, BadRequest, true) },
			{ typeof(OidException), new ExceptionHandlingStrategy(HttpStatusCode.BadRequest, BadRequest, true) },
			{ typeof(MetaException), new ExceptionHandlingStrategy(HttpStatusCode.BadRequest, BadRequest, true) },
			{ typeof(DataException), new ExceptionHandlingStrategy(HttpStatusCode.BadRequest, Localize, false) },
			{ typeof(SecurityException), new ExceptionHandlingStrategy(HttpStatusCode.Forbidden, Localize, false) },
			{ typeof(AssetMissingException), new ExceptionHandlingStrategy(HttpStatusCode.NotFound, Localize, false) },
			{ typeof(Exception), new ExceptionHandlingStrategy(HttpStatusCode.InternalServerError, ServerError, true) },
		};

		public HttpStatusCode StatusCode { get; }
		public Func<Exception, string> ErrorMessage { get; }
		public bool ShouldLog { get; }

		/// <summary>
		/// Keys for the per-request values kept in HttpRequestMessage.Properties.
		/// </summary>
		const string ReferenceKey = "V1_ExceptionReference";
		const string StrategyKey = "V1_ExceptionHandlingStrategy";

		public string GetReference(HttpRequestMessage request)
		{
			return request.Properties.GetValueOrDefault(ReferenceKey, (string)null);
		}

		public void SetReference(HttpRequestMessage request, string reference)
		{
			request.Properties[ReferenceKey] = reference;
		}

		static string Localize(Exception ex) { return Locator.Resolve<ILocalizerResolver>().Resolve(ex.Message); }
		static string ServerError(Exception ex) { return "Server Error"; }
		static string BadRequest(Exception ex) { return "Bad Request"; }

		/// <summary>
		/// The lookup takes the first key, in dictionary enumeration order, whose type the
		/// exception is an instance of, so subclasses match their base entry and typeof(Exception)
		/// matches any exception. The result is stored on the request, so later calls for the same
		/// request return it even when passed a different exception.
		/// </summary>
		public static ExceptionHandlingStrategy Chose(Exception ex, HttpRequestMessage request)
		{
			ExceptionHandlingStrategy strategy;
			if (!request.Properties.TryGetValue(StrategyKey, out strategy))
			{
				strategy = Strategies[Strategies.Keys.First(type => type.IsInstanceOfType(ex))];
				request.Properties[StrategyKey] = strategy;
			}
			return strategy;
		}
	}

	public class UnhandledExceptionHandler : ExceptionHandler
	{
		readonly FullCaseJsonSerializerFormatter _formatter;

		public UnhandledExceptionHandler(FullCaseJsonSerializerFormatter formatter)
		{
			_formatter = formatter;
		}

		public override void Handle(ExceptionHandlerContext context)
		{
			var strategy = ExceptionHandlingStrategy.Chose(context.Exception, context.Request);

			var errorMessage = strategy.ErrorMessage(context.Exception);
			var statusCode = strategy.StatusCode;
			var reference = strategy.GetReference(context.Request);

			// The Where drops a null or empty reference, e.g. when logging was skipped, leaving
			// just the message.
			var content = new
			{
				errors = new[] {errorMessage, reference}.Where(StringExtensions.HasValue)
			};

			var response = context.Request.CreateResponse(statusCode, content, _formatter, "application/json");

			context.Result = new ResponseMessageResult(response);
		}
	}

	public class UnhandledExceptionLogger : ExceptionLogger
	{
		readonly IExceptionLogger _logger;

		public UnhandledExceptionLogger(IExceptionLogger logger)
		{
			_logger = logger;
		}

		public override void Log(ExceptionLoggerContext context)
		{
			// The GUID ties the logged entry, which also names the request URI, to the reference
			// returned to the client.
			var reference = "Reference: " + Guid.NewGuid().ToString("D");
			var exWithReference = new V1Exception(context.Request.RequestUri + " [" + reference + "]", context.Exception);
			_logger.Log(exWithReference);

			var strategy = ExceptionHandlingStrategy.Chose(context.Exception, context.Request);
			strategy.SetReference(context.Request, reference);
		}

		public override bool ShouldLog(ExceptionLoggerContext context)
		{
			var strategy = ExceptionHandlingStrategy.Chose(context.Exception, context.Request);
			// Both Web API's own check and the strategy flag must allow logging; when either
			// refuses, Log is not called and no reference is set.
			return base.ShouldLog(context) && strategy.ShouldLog;
		}
	}
}
