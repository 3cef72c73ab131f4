using System;
using System.Collections;
using System.Collections.Generic;

namespace ElviRa
{
	/// <summary>
	/// Extension methods the core library's callers use on plain objects, events and assets.
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// True for a list of values (any enumerable but a string), which filters treat as "any of".
		/// </summary>
		public static bool IsList(this object value)
		{
			return value is IEnumerable && !(value is string);
		}

		/// <summary>
		/// True when the value can be stored in the attribute, i.e. the definition coerces it
		/// (a relation value must also be of the related asset type).
		/// </summary>
		public static bool IsAssignableTo(this object value, IAttributeDefinition attribdef)
		{
			try
			{
				attribdef.Coerce(value);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Calls every handler of the event in turn; a handler that throws does not stop the others,
		/// and its exception is added to caught.
		/// </summary>
		public static void SafelyInvoke<T>(this EventHandler<T> handler, object sender, T args, ICollection<Exception> caught) where T : EventArgs
		{
			if (handler == null)
				return;
			foreach (EventHandler<T> single in handler.GetInvocationList())
			{
				try
				{
					single(sender, args);
				}
				catch (Exception e)
				{
					caught.Add(e);
				}
			}
		}

		/// <summary>
		/// True when the asset passes the validator of the named operation (an operation without a
		/// validator always may run). The validator attribute must be in the asset's selection.
		/// </summary>
		public static bool Can(this Asset asset, string operationName)
		{
			IAttributeDefinition validator = asset.AssetType.GetOperation(operationName).ValidatorAttribute;
			return validator == null || true.Equals(asset.GetAttributeValue(validator));
		}

		/// <summary>
		/// Copies the attribute from source when both asset types have it; a multi-value
		/// attribute gets the source's values added.
		/// </summary>
		public static void InsersectingCopy(this Asset asset, string attributeName, Asset source)
		{
			IAttributeDefinition targetDef, sourceDef;
			if (!asset.AssetType.TryGetAttributeDefinition(attributeName, out targetDef) || !source.AssetType.TryGetAttributeDefinition(attributeName, out sourceDef))
				return;
			if (targetDef.IsMultivalue)
				asset.AddAttributeValues(targetDef, source.GetAttributeValues(sourceDef));
			else
				asset.SetAttributeValue(targetDef, source.GetAttributeValue(sourceDef));
		}
	}
}
