/*
 * Serves regression suite pages: Show loads a suite by id and assembles its view model, quick
 * action, name lookup URL and the first page of its regression tests and test sets.
 * ListSelectedTestsForSuite and TestSetsForSuite return later pages of those lists with the same
 * page size, so they line up with what Show rendered. Removing a test edits the suite's
 * RegressionTests collection and saves the whole suite, and Delete removes a suite by id.
 */
namespace ElviRa.Web.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Mvc;

    using ElviRa.Web.DomainServices;
    using ElviRa.Web.Filters;
    using ElviRa.Web.Framework;
    using ElviRa.Web.Helpers;
    using ElviRa.Web.Models;
    using ElviRa.Web.Persistence;

    public class RegressionSuiteController : AssetController<IRegressionSuiteModelBuilder>
    {
        private const int DEFAULT_PAGE_SIZE = 10;

        private readonly IPresentationService _presentation;
        private readonly ISystemContext _systemContext;
        private readonly IUrlHelper _urlHelper;

        public RegressionSuiteController(IDatabase database, IPresentationService presentation, ISystemContext systemContext, IAssetRecoveryService assetRecoveryService, IRegressionSuiteModelBuilder modelBuilder, IUrlHelper urlHelper) : base(assetRecoveryService, modelBuilder, database)
        {
            _presentation = presentation;
            this._systemContext = systemContext;
            _urlHelper = urlHelper;
        }

        /// <summary>
        /// The id parameter is named in EstablishAssetContext; both paged lists start at 0 with
        /// DEFAULT_PAGE_SIZE, and editable is the inverse of the suite's IsReadOnly flag.
        /// </summary>
        [EstablishAssetContext("id")]
        public PartialViewResult Show(string id)
        {
            var regressionSuite = Database.FindById<RegressionSuite>(id);
            ViewData["suite"] = new RegressionSuiteViewModel(regressionSuite, _presentation);

            ViewData["quickaction"] = _modelBuilder.QuickAction(regressionSuite.OidToken);
            ViewData["getsuitename"] = _urlHelper.Action("GetSuiteName", "RegressionSuite");

            ViewData["regression_tests"] = Database.ExecutePagedQuery(new RegressionTestsForSuite(regressionSuite.OidToken, 0, DEFAULT_PAGE_SIZE));

            ViewData["testsets"] = Database.ExecutePagedQuery(new TestSetsForSuite(regressionSuite.OidToken, 0, DEFAULT_PAGE_SIZE));

            ViewData["editable"] = !regressionSuite.IsReadOnly;

            return PartialView("show");
        }

        private IEnumerable<V1SelectListItem> BuildScopeFilterList(string scopeOidToken, bool showClosed2)
        {
            var showClosed = _systemContext.ShowClosedScopes();
            var scopes = Database.ExecuteQuery(new AllScopes(showClosed));

            return scopes.Select(scope => new V1SelectListItem
            {
                Text = scope.DisplayName,
                Value = scope.OidToken,
                Selected = scopeOidToken == scope.OidToken,
                Closed = scope.Closed,
                Indent = scope.Indent
            });
        }

        /// <summary>
        /// Returns the suite's name record as JSON; AllowGet lets the URL Show stores under
        /// getsuitename be fetched with GET.
        /// </summary>
        public JsonResult GetSuiteName(string id)
        {
            var suiteNames = Database.FindById<RegressionSuiteName>(id);

            return new JsonResult {Data = suiteNames, JsonRequestBehavior = JsonRequestBehavior.AllowGet};
        }

        /// <summary>
        /// A missing start defaults to 0, the same first page Show loads; editable is read again
        /// from the suite so the partial follows Show's rule.
        /// </summary>
        public PartialViewResult ListSelectedTestsForSuite(string id, int? start)
        {
            ViewData["editable"] = !Database.FindById<RegressionSuite>(id).IsReadOnly;
            ViewData["regression_tests"] = Database.ExecutePagedQuery(new RegressionTestsForSuite(id, start ?? 0, DEFAULT_PAGE_SIZE));
            return PartialView("selectedtests");
        }

        /// <summary>
        /// Removing testId from the loaded collection changes nothing stored until Database.Save
        /// persists the suite.
        /// </summary>
        public EmptyResult RemoveRegressionTest(string suiteId, string testId)
        {
            RegressionSuite suite = Database.FindById<RegressionSuite>(suiteId);

            suite.RegressionTests.Remove(testId);

            Database.Save(suite);

            return new EmptyResult();
        }

        /// <summary>
        /// Unlike ListSelectedTestsForSuite, this sets no editable flag; a missing start also
        /// defaults to 0.
        /// </summary>
        public PartialViewResult TestSetsForSuite(string suiteId, int? start)
        {
            ViewData["testsets"] = Database.ExecutePagedQuery(new TestSetsForSuite(suiteId, start ?? 0, DEFAULT_PAGE_SIZE));
            return PartialView("testsets");
        }

        public EmptyResult Delete(string id)
        {
            Database.Delete<RegressionSuite>(id);
            return new EmptyResult();
        }
    }
}
