/*
 * Two read-only resolvers whose value comes from a supplied function, evaluated through Lazy on
 * first load and then cached; a null result reads as "-". Saving throws, reset does nothing, and
 * neither is removable. HasChanged is true only when the configuration's MimicChanged flag is set
 * and a value other than "-" is present.
 */
using System;
using ElviRa.Web.Models;

namespace ElviRa.Web.Filters.Resolvers
{
	public class FilterPanelResolver : IFilterResolver
		, IFilterValueLoader
		, IFilterValueSaver
	{
		private readonly Configuration _config;
		/// <summary>
		/// Cached by Lazy, so the value function runs at most once per instance.
		/// </summary>
		private readonly Lazy<string> _filterValue;

		public FilterPanelResolver(Configuration config, Func<string> filterValue)
		{
			_config = config;
			_filterValue = new Lazy<string>(filterValue);
		}


		public class Configuration
		{
			public string Name { get; set; }
			public Func<Perspective, string> GetValue { get; set; }
			public bool MimicChanged { get; set; }
		}

		#region IFilterValueLoader Members

		public string LoadValue() { return _filterValue.Value ?? LoadDefaultValue(); }

		public string LoadCurrentValue() { return _filterValue.Value ?? LoadDefaultValue(); }

		public string LoadDefaultValue() { return "-"; }

		#endregion

		#region IFilterValueSaver Members

		public void SaveValue(string value) { throw new NotSupportedException(); }

		public void ResetValue() { }

		#endregion

		#region IFilterResolver Members

		/// <summary>
		/// With MimicChanged set and a value of "12", the item reports changed although nothing was
		/// saved.
		/// </summary>
		public bool HasChanged() { return _config.MimicChanged && LoadCurrentValue() != "-"; }
		public bool HasPending() { return false; }

		public string Name { get { return _config.Name; } }

		public bool IsRemovable { get { return false; } }

		#endregion
	}

	/// <summary>
	/// Behaves like FilterPanelResolver, but takes its arguments in the opposite order and its
	/// configuration has a FilterKey setting.
	/// </summary>
	class PanelResolver : IFilterResolver, IFilterValueLoader, IFilterValueSaver
	{
		private readonly Configuration _config;
		private readonly Lazy<string> _filterValue;

		public PanelResolver(Func<string> filterValue, Configuration config)
		{
			_config = config;
			_filterValue = new Lazy<string>(filterValue);
		}

		public string LoadValue()
		{
			return GetFilterValue() ?? LoadDefaultValue();
		}
		public string LoadCurrentValue()
		{
			return GetFilterValue() ?? LoadDefaultValue();
		}

		private string GetFilterValue()
		{
			return _filterValue.Value ?? null;
		}

		public string LoadDefaultValue() { return "-"; }

		#region IFilterValueSaver Members

		public void SaveValue(string value) { throw new NotSupportedException(); }

		public void ResetValue() { }

		#endregion

		#region IFilterResolver Members

		public bool HasChanged() { return _config.MimicChanged && LoadCurrentValue() != "-"; }
		public bool HasPending() { return false; }

		public string Name { get { return _config.Name; } }

		public bool IsRemovable { get { return false; } }

		public class Configuration
		{
			public string Name { get; set; }
			public string FilterKey { get; set; }
			public bool MimicChanged { get; set; }
		}

		#endregion
	}
}
