/*
 * Pages the regression tests reached from a suite through RegressionSuite.RegressionTests, reading
 * name, tags, number, inactive and deleted flags into RegressionTest models. Rows are ordered
 * ascending by the related type's default order attribute, and the total count is requested
 * alongside the page.
 */
using System;
using System.Collections.Generic;

using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence {
    public class RegressionTestsForSuite : IPagedQuery<RegressionTest> {
	    private readonly string _oidToken;
		private readonly int _start;
		private readonly int _size;
	
		public RegressionTestsForSuite(string oidToken, int start, int size) {
    	    _oidToken = oidToken;
			_start = start;
			_size = size;
		}
	
        public PagedResult<RegressionTest> Execute(IRetrieveData services, IMetaModel meta) {
			IAttributeDefinition regressionTestAttribute = meta.GetAttributeDefinition("RegressionSuite.RegressionTests");
			var oid = Oid.FromToken(_oidToken, meta);
            // NeedTotal is set so result.TotalAvailable holds the full count behind
            // PagedResult.Total, not just this page's rows.
            var query = new Query2(oid, regressionTestAttribute, false)
			{
				NeedTotal = true
			};

			IAttributeDefinition name = meta.GetAttributeDefinition("RegressionTest.Name");

			query.Selection = new AttributeSelection(new[] {
				name,
				meta.GetAttributeDefinition("RegressionTest.TaggedWith"),
				meta.GetAttributeDefinition("RegressionTest.Number"),
                meta.GetAttributeDefinition("RegressionTest.IsInactive"),
                meta.GetAttributeDefinition("RegressionTest.IsDeleted") });

			query.OrderBy = new OrderBy(regressionTestAttribute.RelatedAssetType.DefaultOrderByAttribute, Order.Ascending);
			
			query.Paging = new Paging(_start, _size);

			var result = services.Retrieve(query);
			var list = new List<RegressionTest>();
			// IsInactive and IsDeleted must hold booleans, since the unboxing casts throw on null
			// or other types; IsInactive is mapped to IsClosed.
			foreach (var regressionTest in result.Assets) 
                list.Add(new RegressionTest { OidToken = regressionTest.Oid.Token, Name = regressionTest.GetAttributeValue("Name").ToString(), TaggedWith = regressionTest.GetAttributeValues("TaggedWith"), Number = regressionTest.GetAttributeValue("Number").ToString(), IsClosed = (Boolean)regressionTest.GetAttributeValue("IsInactive"), IsDeleted = (Boolean)regressionTest.GetAttributeValue("IsDeleted") });
			// Size and Start echo the requested values, not the number of rows returned.
			return new PagedResult<RegressionTest>{Rows = list, Size = _size, Start = _start, Total = result.TotalAvailable};
    	}
    }
}
