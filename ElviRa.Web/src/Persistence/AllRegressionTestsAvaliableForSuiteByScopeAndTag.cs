/*
 * Builds one paged query for regression tests that are not closed, not yet linked to the suite
 * named by the first token, and within the given scope, ordered by name and optionally narrowed by
 * a tag search.
 */
using System.Collections.Generic;

using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence {
    public class AllRegressionTestsAvaliableForSuiteByScopeAndTag : PagedQuery<RegressionTest> {
	    private readonly string _oidToken;
		private readonly string _scopeOidToken;
		/// <summary>
		/// Offset and page length are passed unchanged to Paging when the query runs.
		/// </summary>
		private readonly int _start;
		private readonly int _size;
        private readonly string _tags = string.Empty;
        
        public AllRegressionTestsAvaliableForSuiteByScopeAndTag(string oidToken, string scopeOidToken, int start, int size,
            string tags) {
            _oidToken = oidToken;
			_scopeOidToken = scopeOidToken;
			_start = start;
			_size = size;
            // A null tag string is treated as empty, and an empty string switches off the tag
            // search below.
            _tags = tags ?? "";
	    }
	
        /// <summary>
        /// IncludeTotalCount makes the result carry the full number of matches as well as the rows
        /// of the requested page.
        /// </summary>
        public override PagedResult<RegressionTest> Execute(IMappingBuilder mappingBuilder) {
			var result = mappingBuilder
			    .For<RegressionTest>()
                .WhereNotClosed()
				.WhereNot("RegressionSuites", _oidToken)
				.Where("Scope.ParentMeAndUp", _scopeOidToken)
                .If(_tags != "")
                .Find(new List<string>{"TaggedWith"}, _tags)
                .OrderBy("Name")
                .Paging(_start, _size)
				.IncludeTotalCount()
				.RetrievePagedResult();

			return result;
    	}
    }
}
