/*
 * Allow-list licensing: subclasses fill _grantedLicenses in their constructors, and IsLicensed is
 * true only when the query's dimension has an entry containing the name. A dimension with no entry
 * is never licensed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ElviRa.Licensing.Managers;

namespace ElviRa.Licensing.Features 
{
	public abstract class FeatureBase : IFeature
	{
		protected readonly IDictionary<LicenseDimension, string[]> _grantedLicenses = new Dictionary<LicenseDimension, string[]>();


		public bool IsLicensed(LicenseQuery query)
		{
			if (query == null)
			{
				throw new ArgumentNullException("query", "query must not be null");
			}
			if (string.IsNullOrEmpty(query.Name))
			{
				throw new ArgumentException("query.Name must not be null or empty", "query");
			}

			string[] grantedLicenses;
			var resultFoundInTheList = _grantedLicenses.TryGetValue(query.Dimension, out grantedLicenses);
			// Contains compares strings exactly, so case and spacing must match. For example,
			// Ideas gives true for (MenuItem, "IdeasListPage") and false for (Named, "Ideas").
			return resultFoundInTheList && grantedLicenses.Contains(query.Name);
		}
	}

}
