/*
 * Prepares a test set for an edit form, exposing its fields and building dropdown options for
 * scopes and timeboxes. Scope options are indented by level and mark the set's current scope as
 * selected; timebox options come from TestSetTimeboxViewModel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace ElviRa.Web.Models
{
    public class TestSetTimeboxViewModel {
        private readonly IEnumerable<Timebox> _timeboxes;

        public TestSetTimeboxViewModel(IEnumerable<Timebox> timeboxes) {
            _timeboxes = timeboxes;
        }
        
        /// <summary>
        /// Text is the timebox name and value its oid token; no option is marked selected, even
        /// when the test set already has a timebox.
        /// </summary>
        public IEnumerable<SelectListItem> AvailableTimeboxOptions => _timeboxes.Select(timebox =>
                    new SelectListItem {
                        Text = timebox.DisplayName,
                        Value = timebox.OidToken
                    });
    };


    public class TestSetViewModel
    {
        private readonly TestSet _set;
        private readonly TestSetTimeboxViewModel _timebox;
        private readonly IEnumerable<Scope> _scopes;

        public TestSetViewModel(TestSet set, IEnumerable<Timebox> timeboxes, IEnumerable<Scope> scopes) {
            _set = set;
            _timebox = new TestSetTimeboxViewModel(timeboxes);
            _scopes = scopes;
        }

        public IEnumerable<SelectListItem> AvailableScopesOptions
        {
            get {
                // Three non-breaking spaces per level, so a scope at indent 2 shows six before its
                // name; only an option whose oid token equals the set's scope is selected.
                var options = _scopes.Select(scope =>
                    new SelectListItem
                    {
                        Text = new string('\u00A0', scope.Indent * 3) + scope.DisplayName,
                        Value = scope.OidToken,
                        Selected = _set.ScopeOidToken == scope.OidToken
                    });
                return options;
            }
        }

        public IEnumerable<SelectListItem> AvailableTimeboxOptions => _timebox.AvailableTimeboxOptions;

        public string SuiteOidToken => _set.SuiteOidToken;

        public string ScopeOidToken => _set.ScopeOidToken;

        public double? Estimate => _set.Estimate;

        public string Name => _set.Name;

        public string Description => _set.Description;
    }
}
