/*
 * Two filter modifiers gated by a checkbox: the loader passed in reads the checkbox state, and a
 * second, gated loader supplies the real filter value only when the box allows it.
 * CheckQueryFilter plugs into BaseModifier's GetValue and returns "-" unless the state matches the
 * configured polarity. CheckQueryFilterContext leaves query terms alone; its ModifyQuery writes
 * the converted gated value into the query's FilterContext under the filter name, and skips the
 * write when the value is "-".
 */
using ElviRa.Profile;
using ElviRa.Utility;
using ElviRa.Web.Filters.Renderers;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;
using Term = ElviRa.QueryFilter.Term;

namespace ElviRa.Web.Filters.Modifiers
{
	public class CheckQueryFilter : BaseModifier
	{
		private readonly IFilterValueLoader _gatedLoader;
		private readonly bool _checkpolarity;

		public CheckQueryFilter(Configuration configuration, IFilterValueLoader gatedLoader) : base(configuration)
		{
			_gatedLoader = gatedLoader;
			_checkpolarity = configuration.CheckPolarity;
		}

		protected override string GetValue(IFilterValueLoader loader)
		{
			var checkBoxState = new DB.Bit(loader.LoadValue());
			// A null state counts as off; otherwise the state must equal the polarity, so with
			// polarity false the gated value is used only while the box is cleared.
			if (checkBoxState.IsNull || checkBoxState.ToBoolean() != _checkpolarity)
			{
				return "-";
			}
			return _gatedLoader.LoadValue();
		}
	}

	public class CheckQueryFilterContext : IFilterModifier
	{
		private readonly string _filtername;
		private readonly IFilterValueLoader _gatedLoader;

		public CheckQueryFilterContext(string filterName, IFilterValueLoader gatedLoader)
		{
			_filtername = filterName;
			_gatedLoader = gatedLoader;
		}

		public bool TryToSave(Term term, IFilterValueSaver saver)
		{
			return false;
		}

		/// <summary>
		/// Returns the gated value only for a non-null, true state; a null or false state yields
		/// "-".
		/// </summary>
		private string GetValue(IFilterValueLoader resolver)
		{
			var checkBoxState = new DB.Bit(resolver.LoadValue());
			if(checkBoxState.IsNull) return "-";
			if (checkBoxState.ToBoolean())
			{
				return (_gatedLoader.LoadValue());
			}
			return "-";
		}

		public void ModifyQuery(IQuery2 query, IFilterValueLoader loader)
		{
			string value = GetValue(loader);
			if (value == "-") return;
			object oidormine = Helper.Convert(value);
			query.FilterContext[_filtername] = oidormine;
		}

		public bool CanApplyTerm(Term term)
		{
			return false;
		}

		public FilterInitialValuesProvider ProvideInitialValues(IQuerySettings query, IFilterValueLoader loader, string attributeDefToken)
		{
			string value = loader.LoadValue();
			// Here the loader reads the checkbox state; a stored value other than "-" with a
			// resolvable attribute token gives an initial value carrying just that attribute
			// definition.
			if (value != null && value != "-")
			{
				IAttributeDefinition attributeDefinition =
						attributeDefToken != null ? Helper.ToAttributeDefinition(attributeDefToken) : null;
				if (attributeDefinition == null)
					return FilterInitialValuesProvider.Empty;

				var iv = new NoFilterInitialValue { AttributeDefinition = attributeDefinition};
				return new FilterInitialValuesProvider(iv);
			}
			return FilterInitialValuesProvider.Empty;
		}

		public bool ProvidesContextValues()
		{
			return true;
		}

		public bool IsValid
		{
			get { return true; }
		}

		public bool MutateContext
		{
			get { return true; }
		}
	}
}
