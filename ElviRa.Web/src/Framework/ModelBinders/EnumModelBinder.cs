using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Framework.ModelBinders
{
	/// <summary>
	/// Custom Model binder to handle converting js app util
	/// OidCollection into an Enum collection
	/// </summary>
	/// <typeparam name="T">Enum type</typeparam>
	public class EnumModelBinder<T> : DefaultModelBinder
	{
		private readonly T _defaultValue;

		public EnumModelBinder(T defaultValue)
		{
			_defaultValue = defaultValue;
		}

		/// <summary>
		/// An absent key yields the configured default value. Multiple values are joined with
		/// commas, so Enum.Parse reads them as combined flags; invalid names throw instead of
		/// adding a model error.
		/// </summary>
		public override object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
		{
			var key = bindingContext.ModelName;

			var value = bindingContext.ValueProvider.GetValue(key);

			if(value == null)
			{
				return _defaultValue;
			}

			var rawOids = value.RawValue as string[];
			var oids = rawOids.Join(",");
			return (T)Enum.Parse(typeof(T), oids, true);
		}
	}
}
