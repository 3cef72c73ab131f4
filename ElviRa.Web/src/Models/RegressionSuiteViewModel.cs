/*
 * Wraps a regression suite for display: each core attribute becomes a DisplayField whose
 * visibility the presentation service decides for the suite's ambit and whose required flag comes
 * from the same service, while custom fields come from ViewModelBase. TestStatusSummary turns test
 * status counts into a text summary and a bar graph URL.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Helpers;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models {

    public class RegressionSuiteViewModel : ViewModelBase<RegressionSuite>
    {
        private readonly IPresentationService _presentation;
        private readonly RegressionSuite _suite;

        public RegressionSuiteViewModel(RegressionSuite suite, IPresentationService presentation) : base(suite, presentation)
        {
            _suite = suite;
            _presentation = presentation;
        }
        public string PlanOidToken { get { return _suite.PlanOidToken; } }
        public string OidToken { get { return _suite.OidToken; } }
        public string PlanScopeOidToken { get { return _suite.PlanScopeOidToken; } }
        /// <summary>
        /// Editing is allowed only when the suite is neither read-only nor deleted.
        /// </summary>
        public bool AssetIsEditable {  get { return !_suite.IsReadOnly && !_suite.IsDeleted; } }
        public bool IsDeleted { get { return _suite.IsDeleted; } }
        public bool HasTestSets { get {return _suite.HasTestSets;} }
        /// <summary>
        /// Each DisplayField is built anew on every read, so visibility and required state reflect
        /// the presentation service at that moment.
        /// </summary>
        public DisplayField Name { get { return new DisplayField(_suite.Name, _presentation.IsVisible(RegressionSuite.NameToken, _suite.Ambit), _presentation.IsRequired(RegressionSuite.NameToken)); } }
        public DisplayField Number { get { return new DisplayField(_suite.Number, _presentation.IsVisible(RegressionSuite.NumberToken, _suite.Ambit), _presentation.IsRequired(RegressionSuite.NumberToken)); } }
        public DisplayField Description { get { return new DisplayField(_suite.Description, _presentation.IsVisible(RegressionSuite.DescriptionToken, _suite.Ambit), _presentation.IsRequired(RegressionSuite.DescriptionToken)); } }
        public DisplayField Estimate { get { return new DisplayField(_suite.Estimate, _presentation.IsVisible(RegressionSuite.EstimateToken, _suite.Ambit), _presentation.IsRequired(RegressionSuite.EstimateToken)); } }
        public DisplayField Reference { get { return new DisplayField(_suite.Reference, _presentation.IsVisible(RegressionSuite.ReferenceToken, _suite.Ambit), _presentation.IsRequired(RegressionSuite.ReferenceToken)); } }
        public DisplayField OwnerDisplayName { get { return new DisplayField(_suite.OwnerDisplayName, _presentation.IsVisible(RegressionSuite.OwnerToken, _suite.Ambit), _presentation.IsRequired(RegressionSuite.OwnerToken)); } }
        public DisplayField EnvironmentCount { get { return new DisplayField(_suite.EnvironmentCount, _presentation.IsVisible(RegressionSuite.EnvironmentCountToken, _suite.Ambit), _presentation.IsRequired(RegressionSuite.EnvironmentCountToken)); } }
        public TestStatusSummary TestStatusSummary { get { return _suite.TestStatusSummary; } }
    }

    /// <summary>
    /// The summary text is computed once in the constructor, while Src filters the stored statuses
    /// again on each access.
    /// </summary>
    public class TestStatusSummary : DisplayField
    {
        private readonly IEnumerable<TestStatus> _values;
        readonly string AssetType = "TestStatus";

        public TestStatusSummary(IEnumerable<TestStatus> values): base(Text(values), isVisible:true, isRequired:false) {
            _values = values;
        }

        private static string Text(IEnumerable<TestStatus> values) {
            // && binds tighter than ||, so a status is listed when it is open and valid, or when
            // it has any tests; a closed status Passed with count 4 shows as "Passed: 4", while an
            // invalid status with count 0 is dropped. Entries are joined by a comma and a newline.
            return values.Where(status => !status.IsInvalid && !status.IsClosed || status.Count > 0).Select(status => string.Format("{0}: {1}", status.Name, status.Count)).Join(", \n");
        }

        public string Src {
            get {
                // The bar uses the stricter open-and-valid filter without the count clause, and a
                // missing color falls back to the background key so values and colors stay the
                // same length.
                var parameters = new Util.MultiBarHandler.Parameters {
                    Values = _values.Where(status => !status.IsInvalid && !status.IsClosed).Select(status => status.GraphicCount),
                    Type = AssetType,
                    ColorName = _values.Where(status => !status.IsInvalid && !status.IsClosed).Select(status => status?.ColorName ?? MultiBarHandler.BackGroundKey).ToList()
                };

                return MultiBarHandler.GetUrl(parameters);
            }
        }
    }
}
