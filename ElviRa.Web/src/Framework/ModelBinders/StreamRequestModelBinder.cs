/*
 * Supplies a custom MVC binder for models that are, or derive from, StreamRequest<T>, but only
 * when T's AssetType attribute names "Conversation". The binder first runs default binding for the
 * whole model. It then reads six extra request keys and passes each value found to the model's
 * fluent filter methods. Keys absent from the request leave the model as default binding produced
 * it.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using ElviRa.Retrieval;
using ElviRa.Web.Models;


namespace ElviRa.Web.Framework.ModelBinders
{
	public class StreamRequestModelBinderProvider : IModelBinderProvider
	{
		/// <summary>
		/// The open generic form, compared against the generic definition of each type in the
		/// hierarchy.
		/// </summary>
		private static readonly Type StreamRequestType = typeof(StreamRequest<>);

		/// <summary>
		/// Returning null tells MVC to try other providers or the default binder.
		/// </summary>
		public IModelBinder GetBinder(Type modelType)
		{
			var streamRequest = FindStreamRequest(modelType);
			if (streamRequest == null)
			{
				return null;
			}

			var substitutedType = streamRequest.GetGenericArguments().First();
			var attrib = substitutedType.GetCustomAttribute<AssetTypeAttribute>();

			// only support Discussions at the moment
			if (attrib.AssetTypeToken != "Conversation")
			{
				return null;
			}

			// Builds a StreamRequestModelBinder closed over the same T, so its cast to
			// StreamRequest<T> fits the model.
			return (IModelBinder) Activator.CreateInstance(typeof(StreamRequestModelBinder<>).MakeGenericType(substitutedType));
		}

		/// <summary>
		/// The StreamRequest&lt;T&gt; that modelType is or derives from, or null.
		/// </summary>
		private static Type FindStreamRequest(Type modelType)
		{
			// Walks up base types. For example, a class Foo deriving from StreamRequest<Bar> is
			// not generic, so the loop moves to its base, StreamRequest<Bar>, whose definition
			// matches, and returns that type.
			while (modelType != null && modelType != typeof (object))
			{
				var cur = modelType.IsGenericType ? modelType.GetGenericTypeDefinition() : modelType;
				if (StreamRequestType == cur)
				{
					return modelType;
				}
				modelType = modelType.BaseType;
			}
			return null;
		}
	}

	public class StreamRequestModelBinder<T> : DefaultModelBinder where T : new()
	{
		public override object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
		{
			var xm = (StreamRequest<T>)base.BindModel(controllerContext, bindingContext);

			// apply custom bindings
			ApplyValue<string[]>(bindingContext, "involving", xm.Involving);
			// Request keys are renamed here: expression_space, team_room, planning_room and post
			// feed the InSpace, InTeamRoom, InPlanningRoom and InPost filters.
			ApplyValue<string[]>(bindingContext, "expression_space", xm.InSpace);
			ApplyValue<string>(bindingContext, "team_room", xm.InTeamRoom);
			ApplyValue<string>(bindingContext, "planning_room", xm.InPlanningRoom);
			ApplyValue<string>(bindingContext, "post", xm.InPost);
			ApplyValue<string>(bindingContext, "search", xm.Search);
			return xm;
		}

		/// <summary>
		/// The filter method's returned request is ignored; only its effect on the bound model
		/// matters.
		/// </summary>
		private static void ApplyValue<TVal>(ModelBindingContext bindingContext, string key, Func<TVal,IStreamRequest<T>> method)
		{
			TVal value;
			if (TryGetValue(bindingContext, key, out value))
			{
				method(value);
			}
		}

		private static bool TryGetValue<TVal>(ModelBindingContext bindingContext, string key, out TVal result)
		{
			var value = bindingContext.ValueProvider.GetValue(key);
			if (value == null)
			{
				result = default(TVal);
				return false;
			}

			// Conversion uses the value provider's own rules, so a string[] target takes every
			// value posted under the key.
			result = (TVal)value.ConvertTo(typeof (TVal));
			return true;
		}
	}
}
