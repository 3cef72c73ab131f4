/*
 * A read-only resolver whose value is derived from another resolver's value. The inner resolver,
 * built by the configuration's factory, yields a token parsed as an Oid, and the result is either
 * that Oid converted or an attribute of that asset fetched through the data retriever. The meta
 * model and data retriever arrive by property injection and must be set before any value is
 * loaded. Pending loads read the inner LoadValue, while current and default loads both read the
 * inner LoadCurrentValue. Saving throws, and reset does nothing.
 */
using System;
using System.Collections;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controllers;
using ElviRa.Web.Injection;

namespace ElviRa.Web.Filters.Resolvers
{
	public class CalculatedResolver : IFilterResolver, IFilterValueLoader, IFilterValueSaver, INeedMetaModel, INeedDataRetriever
	{
		private IMetaModel _metaModel;
		private IDataRetriever _dataRetriever;
		private readonly Configuration _configuration;
		private readonly IFilterResolver _resolver;

		public CalculatedResolver(IFilterMeta filterMeta, Configuration configuration)
		{
			_configuration = configuration;
			_resolver = configuration.CreateResolver(filterMeta);
		}

		public IMetaModel MetaModel { set { _metaModel = value; } }
		public IDataRetriever DataRetriever { set { _dataRetriever = value; } }

		public string Name { get { return _configuration.Name; } }

		public bool IsRemovable { get { return true; } }

		public enum ConversionMethods
		{
			None,
			ToDays,
			ToWeeks,
			BestFit,
			OidToKey
		}

		public class Configuration
		{
			public string Name { get; set; }
			public Func<IFilterMeta, IFilterResolver> CreateResolver { get; set; }
            public string AttributeDefinitionToken { get; set; }
			public ConversionMethods ConversionMethod { get; set; }
		}

		private string GetValue(bool pending)
		{
			string value = pending ? _resolver.LoadValue() : _resolver.LoadCurrentValue();
            
            Oid o;
            // A token that fails to parse or names a null Oid falls through to "-".
            if(Oid.TryFromToken(Helper.Convert(value), _metaModel, out o) && !o.IsNull)
            {
                // With no attribute token the Oid itself is converted as a relation, which under
                // OidToKey gives its key.
                if (_configuration.AttributeDefinitionToken == null)
                {
                    return Convert(o, AttributeType.Relation, false).ToString();
                }
                IAttributeDefinition ad = _metaModel.GetAttributeDefinition(_configuration.AttributeDefinitionToken);
			                Asset a = _dataRetriever.Retrieve(o, new[] { ad });
                IAttribute attribute = a.GetAttribute(ad);
                // Multi-value attributes are read as their value collection, single ones as their
                // value; a DB.Null value gives "-".
                object v = ad.IsMultivalue ? attribute.Values : attribute.Value;
                if (v != DB.Null)
                {
                    return Convert(v, ad.AttributeType, ad.IsMultivalue).ToString();
                }
            }

			return "-";
		}

		/// <summary>
		/// The conversion method affects only durations and single relations. Relation collections
		/// become an Oid collection token, or "-" when empty; dates become an ISO string; other
		/// multi-values become a comma-joined list. Anything else, including a duration under None,
		/// is returned unchanged.
		/// </summary>
		private object Convert(object input, AttributeType type, bool isMultiValue)
        {
            if (type == AttributeType.Duration && input is Duration)
            {
                Duration duration = (Duration) input;
                switch (_configuration.ConversionMethod)
                {
                    case ConversionMethods.ToWeeks:
                        return new Duration(duration.Weeks, Duration.Unit.Weeks);
                    case ConversionMethods.ToDays:
                        return new Duration(duration.Days, Duration.Unit.Days);
                    case ConversionMethods.BestFit:
                        return Ceiling(duration);
                }
            }
            else if (type == AttributeType.Relation && input is Oid)
            {
                if (((Oid) input).IsNull)
                    return "-";
                if (_configuration.ConversionMethod == ConversionMethods.OidToKey)
                    return ((Oid) input).Key;
            }
            else if (type == AttributeType.Relation && input is ICollection)
            {
                var oids = new OidCollection((ICollection) input);
                return oids.Count != 0 ? oids.Token : "-";
            }
            else if (type == AttributeType.Date)
            {
                return ((DateTime) input).ToIsoString();
            }
            else if (isMultiValue)
            {
                return ((IEnumerable) input).Join(",");
            }

            return input;
        }

		private static Duration Ceiling(Duration input)
		{
			int days = input.Days;
			// 150 days or more goes to rounded-up months of 365/12 days, stored in the Months unit:
			// 200 days gives ceil(2400/365) = 7.
			if (days >= 150)
				return new Duration((int) Math.Ceiling(((double) days*12)/365), Duration.Unit.Months);
			// From 35 to 149 days the duration becomes rounded-up weeks, so 36 days gives
			// ceil(36/7) = 6; below 35 days it is returned as given.
			if (days >= 35)
				return new Duration((int) Math.Ceiling(((double) days)/7), Duration.Unit.Weeks);
			return input;
		}

		public string LoadValue() { return GetValue(true); }
		public string LoadDefaultValue() { return GetValue(false); }
		public string LoadCurrentValue() { return GetValue(false); }

		public void SaveValue(string value) { throw new NotSupportedException(); }

		public void ResetValue() { }

		/// <summary>
		/// Never reported as changed, because the value is derived and cannot be saved.
		/// </summary>
		public bool HasChanged() { return false; }

		public bool HasPending() { return false; }
	}
}
