/*
 * Attribute that carries a parameter key, FilterMetaContext by default; AddContext passes that
 * parameter's string value to the resolved filter-meta factory when the key is present and its
 * value is non-null.
 */
using System;
using System.Collections;
using ElviRa.ServiceLocator;
using ElviRa.Shared;

namespace ElviRa.Web.Gadgets.Processors
{
	internal class FilterMetaContextAttribute : System.Attribute
	{
		private readonly string _key;

		public FilterMetaContextAttribute(string key = "FilterMetaContext")
		{
			_key = key;
		}

		public void AddContext(IDictionary parms)
		{
			if (parms.Contains(_key))
			{
				var context = (string)parms[_key];
				if (context != null)
				{
					Locator.Resolve<IFilterMetaFactory>().WithContext(context);
				}
			}
		}
	}
}
