/*
 * Builds an ActivityStreamRequest from request values for both Web API and MVC actions. Each
 * BindModel creates an empty model and a fail callback that records an error in ModelState and
 * marks the bind as failed. ProcessWith then goes through six keys in a fixed order. For each key,
 * TryGetValue calls the paired With handler when a value is present and the Without handler when
 * it is absent. A failure never stops processing, so one request can collect several errors. The
 * stream name is resolved through _services, either as an oid token or as a Workitem number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http.Controllers;
using System.Web.Http.ModelBinding;
using ElviRa.EventStore.ActivityStreams;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Models;
using System.Web.Mvc;
using IModelBinder = System.Web.Http.ModelBinding.IModelBinder;
using ModelBindingContext = System.Web.Http.ModelBinding.ModelBindingContext;
using ControllerBindingContext = System.Web.Mvc.ModelBindingContext;

namespace ElviRa.Web.Framework.ModelBinders
{
	/// <summary>
	/// Custom model binder to map request data to ActivityStreamRequest model.
	/// </summary>
	public class ActivityStreamRequestBinder : System.Web.Mvc.IModelBinder, IModelBinder
	{
		/// <summary>
		/// Used to parse oid tokens, look up the Workitem asset type and convert anchor dates to
		/// UTC.
		/// </summary>
		private readonly IMetaModel _metaModel;
		/// <summary>
		/// Runs the queries that turn a requested stream name into the momentless oid token of an
		/// existing asset.
		/// </summary>
		private readonly IRetrieveData _services;

		public ActivityStreamRequestBinder(IMetaModel metaModel, IRetrieveData services)
		{
			_metaModel = metaModel;
			_services = services;
		}

		/// <summary>
		/// Handlers never throw these; they hand them to the fail callback, which adds them to
		/// ModelState as the error for the model name.
		/// </summary>
		public class ActivityStreamRequestBinderException : Exception
		{
			public ActivityStreamRequestBinderException(string message) : base(message) { }
		}
		public class ParamaterRequiredException : ActivityStreamRequestBinderException
		{
			public ParamaterRequiredException(string param) : base(string.Format("Parameter is Required: {0}", param)) { }
		}
		public class InvalidParameterException : ActivityStreamRequestBinderException
		{
			public InvalidParameterException(string param, string value) : base(string.Format("Invalid Parameter: {0} = \"{1}\"", param, value)) { }
		}
		public class StreamNotFoundException : ActivityStreamRequestBinderException
		{
			public StreamNotFoundException() : base(string.Format("Stream not found")) { }
		}

		/// <summary>
		/// Direction names match case-insensitively, so "back" and "Back" both bind.
		/// </summary>
		private static void WithDirection(ActivityStreamRequest model, string value, Action<ActivityStreamRequestBinderException> fail)
		{
			DirectionFilter directionFilter;
			if (Enum.TryParse(value, true, out directionFilter))
			{
				model.Direction = directionFilter;
				return;
			}
			fail(new InvalidParameterException("Direction", value));
		}

		/// <summary>
		/// With no direction in the request, the feed pages back from the anchor.
		/// </summary>
		private static void WithoutDirection(ActivityStreamRequest model, Action<ActivityStreamRequestBinderException> fail)
		{
			model.Direction = DirectionFilter.Back;
		}

		/// <summary>
		/// Verb names are parsed case-sensitively, unlike direction. Each comma-separated piece is
		/// checked, so "A,B,C" with two bad names reports two errors.
		/// </summary>
		private static void WithVerbs(ActivityStreamRequest model, string value, Action<ActivityStreamRequestBinderException> fail)
		{
			var verbs = new HashSet<Verb>();
			var fails = false;
			foreach (var v in value.Split(','))
			{
				Verb verb;
				if (!Enum.TryParse(v, out verb))
				{
					fail(new InvalidParameterException("Verb", v));
					fails = true;
				}
				verbs.Add(verb);
			}
			// Verbs are assigned only when every piece parsed, so a partly valid list leaves Verbs
			// unset.
			if (!fails)
			{
				model.Verbs = verbs;
			}
		}

		private void WithoutVerbs(ActivityStreamRequest model, Action<ActivityStreamRequestBinderException> fail)
		{
			model.Verbs = new Verb[0];
		}

		private void WithAnchor(ActivityStreamRequest model, string value, Action<ActivityStreamRequestBinderException> fail)
		{
			try
			{
				// Any exception from parsing the text or converting it to UTC is caught below and
				// reported as an invalid AnchorDate.
				var utc = new DB.DateTime(value).ToDateTime();
				model.AnchorDate = _metaModel.ToUtc(utc);
			}
			catch
			{
				fail(new InvalidParameterException("AnchorDate", value));
			}
		}

		private static void WithoutAnchor(ActivityStreamRequest model, Action<ActivityStreamRequestBinderException> fail)
		{
			// With no anchor given, the current UTC time is used.
			model.AnchorDate = DateTime.UtcNow;
		}

		private static void WithMax(ActivityStreamRequest model, string value, Action<ActivityStreamRequestBinderException> fail)
		{
			int count;
			if (!int.TryParse(value, out count))
			{
				fail(new InvalidParameterException("MaxCount", value));
			}
			model.MaxCount = count;
		}

		private static void WithoutMax(ActivityStreamRequest model, Action<ActivityStreamRequestBinderException> fail)
		{
			// Without a maxCount value, the request is limited to 25 items.
			model.MaxCount = 25;
		}

		/// <summary>
		/// Resolves the value first as an oid token and then as a Workitem number; the first match
		/// wins. If neither finds an asset, the failure is StreamNotFound rather than an invalid
		/// parameter.
		/// </summary>
		private void WithName(ActivityStreamRequest model, string value, Action<ActivityStreamRequestBinderException> fail)
		{
			string actualStreamName;
			if (IsOidStream(value, out actualStreamName))
			{
				model.StreamName = actualStreamName;
				return;
			}

			if (IsAssetNumberStream(value, out actualStreamName))
			{
				model.StreamName = actualStreamName;
				return;
			}

			fail(new StreamNotFoundException());
		}

		private static void WithoutName(ActivityStreamRequest model, Action<ActivityStreamRequestBinderException> fail)
		{
			// Because a missing streamName always fails, this is the one required key.
			fail(new ParamaterRequiredException("StreamName"));
		}

		private bool IsOidStream(string value, out string actualStreamName)
		{
			Oid oid;
			if (Oid.TryFromToken(value, _metaModel, out oid))
			{
				// ConsiderDeleted is set so that a deleted asset still resolves to a stream.
				var query = new Query2(oid) { ConsiderDeleted = true };

				var queryResult = _services.Retrieve(query);
				if (queryResult.Assets.Count == 0)
				{
					actualStreamName = string.Empty;
					return false;
				}
				// The momentless token is stored, so the stream is named by the asset itself, not
				// by one moment of it.
				actualStreamName = queryResult.Assets.First().Oid.Momentless.Token;
				return true;
			}
			actualStreamName = string.Empty;
			return false;
		}

		private bool IsAssetNumberStream(string value, out string actualStreamName)
		{
			var at = _metaModel.GetAssetType("Workitem");
			var numberAttribute = at.GetAttributeDefinition("Number");
			// Searches Workitem assets, deleted ones included, for the value in the Number
			// attribute only.
			IQuery2 query = new Query2(@at) { ConsiderDeleted = true };
			query.Find = new QueryFind(new AttributeSelection(), value);
			query.Find.Fields.Add(numberAttribute);

			var result = _services.Retrieve(query).Assets;

			if (result.IsEmpty())
			{
				actualStreamName = string.Empty;
				return false;
			}
			// When several workitems match, only the first returned one names the stream.
			actualStreamName = result[0].Oid.Momentless.Token;
			return true;
		}

		private static void WithActivity(ActivityStreamRequest model, string value, Action<ActivityStreamRequestBinderException> fail)
		{
			try
			{
				// The Guid constructor throws FormatException for text that is not a Guid; that
				// becomes an invalid ActivityId. A missing activityId is simply left unset.
				model.ActivityId = new Guid(value);
			}
			catch (FormatException)
			{
				fail(new InvalidParameterException("ActivityId", value));
			}
		}

		private static void Noop(ActivityStreamRequest model, string value, Action<ActivityStreamRequestBinderException> fail) { }
		private static void Noop(ActivityStreamRequest model, Action<ActivityStreamRequestBinderException> fail) { }


		/// <summary>
		/// The order of keys here is the order in which handlers run and errors are recorded for
		/// both binders.
		/// </summary>
		private void ProcessWith(Action<string, Action<ActivityStreamRequest, string, Action<ActivityStreamRequestBinderException>>, Action<ActivityStreamRequest, Action<ActivityStreamRequestBinderException>>> process)
		{
			process("streamName", WithName, WithoutName);
			process("direction", WithDirection, WithoutDirection);
			process("verbs", WithVerbs, WithoutVerbs);
			process("anchorDate", WithAnchor, WithoutAnchor);
			process("maxCount", WithMax, WithoutMax);
			process("activityId", WithActivity, Noop);
		}

		/// <summary>
		/// Binder for Web API requests
		/// </summary>
		/// <returns>False if binding fails</returns>
		public bool BindModel(HttpActionContext actionContext, ModelBindingContext bindingContext)
		{
			// Returning false for other model types lets Web API treat the binding as not done by
			// this binder.
			if (bindingContext.ModelType != typeof(ActivityStreamRequest))
			{
				return false;
			}

			var model = new ActivityStreamRequest();
			var success = true;

			// Shared by every handler in this request; the closure over success lets any handler
			// turn the whole bind into a failure.
			Action<ActivityStreamRequestBinderException> fail = reason =>
			{
				bindingContext.ModelState.AddModelError(bindingContext.ModelName, reason);
				success = false;
			};

			// Binds the current model and fail callback into each handler, so ProcessWith stays
			// the same for both binders.
			Action<string, Action<ActivityStreamRequest, string, Action<ActivityStreamRequestBinderException>>, Action<ActivityStreamRequest, Action<ActivityStreamRequestBinderException>>> process =
				(key, y, n) => TryGetValue(bindingContext.ValueProvider, key,
					value => y(model, value, fail),
					() => n(model, fail));

			ProcessWith(process);

			// The model is handed to Web API only when no handler reported a failure.
			if (success)
			{
				bindingContext.Model = model;
			}
			return success;
		}

		/// <summary>
		/// Common Api/Mvc value retreival
		/// </summary>
		private static void TryGetValue(System.Web.Http.ValueProviders.IValueProvider provider, string key, Action<string> yesAction, Action noAction)
		{
			var result = provider.GetValue(key);
			// Only a missing key or a null attempted value counts as absent. An empty value such
			// as "maxCount=" still goes to the With handler, where parsing "" reports an invalid
			// MaxCount.
			if (result == null || result.AttemptedValue == null)
			{
				noAction();
				return;
			}
			yesAction(result.AttemptedValue);
		}

		/// <summary>
		/// Binder for Mvc requests
		/// </summary>
		/// <returns>Null if binding fails</returns>
		public object BindModel(ControllerContext controllerContext, ControllerBindingContext bindingContext)
		{
			if (bindingContext.ModelType != typeof(ActivityStreamRequest))
			{
				return false;
			}

			var model = new ActivityStreamRequest();
			var success = true;

			Action<ActivityStreamRequestBinderException> fail = reason =>
			{
				bindingContext.ModelState.AddModelError(bindingContext.ModelName, reason);
				success = false;
			};

			Action<string, Action<ActivityStreamRequest, string, Action<ActivityStreamRequestBinderException>>, Action<ActivityStreamRequest, Action<ActivityStreamRequestBinderException>>> process =
				(key, y, n) => TryGetValue(bindingContext.ValueProvider, key,
					value => (y ?? Noop)(model, value, fail),
					() => (n ?? Noop)(model, fail));

			ProcessWith(process);

			// On any recorded failure the MVC action gets null, and the errors stay in ModelState.
			return success ? model : null;
		}

		/// <summary>
		/// Common Api/Mvc value retreival
		/// </summary>
		private static void TryGetValue(System.Web.Mvc.IValueProvider provider, string key, Action<string> yesAction, Action noAction)
		{
			var result = provider.GetValue(key);
			// Has the same rules as the Web API version: a missing key or a null attempted value
			// means absent, while empty text counts as present.
			if (result == null || result.AttemptedValue == null)
			{
				noAction();
				return;
			}
			yesAction(result.AttemptedValue);
		}
	}
}
