/*
 * Builds the report overview: localized categories, each listing the report pages the user may
 * see. Categories are computed once, on the first read of Categories, and cached for the
 * controller's lifetime. A report is included only if the visibility manager allows it and its
 * VisibleIf predicate holds, and a category whose reports are all filtered out is dropped.
 * Analytics renders the overview's optional analytics entity through the UI factory.
 */
using System;
using System.Collections.Generic;
using ElviRa.EntityStorage;
using ElviRa.Web.Helpers;
using ElviRa.Web.Injection;
using ElviRa.Web.Visibility;
using ElviRa.Web.MetaControllers.PredicateControllers;
using ElviRa.Web.MetaRender;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    /// <summary>
    /// A value type whose Reports field holds a reference to a list, so every copy of the struct
    /// adds to the same list.
    /// </summary>
    public struct ReportOverviewCategory
    {
        public readonly String Name;
        public readonly String UniqueID;
        public readonly IList<ReportOverviewReport> Reports;

        public ReportOverviewCategory(String name, String uniqueID)            
        {
            Name = name;
            UniqueID = uniqueID;
            Reports = new List<ReportOverviewReport>();
        }
    }

    public struct ReportOverviewReport
    {
        public readonly String Name;
        public readonly String Description;
        public readonly String PageID;

        public ReportOverviewReport(string name, String description, String pageID)
        {
            Name = name;
            Description = description;
            PageID = pageID;
        }
    }

    public class ReportOverviewController : IReportOverviewController, INeedEntity, INeedPredicateEvaluator, INeedLocalizer, INeedVisibilityManager, INeedUIFactory
    {
        #region IReportOverviewController Members

        private ReportOverview _overview;
        /// <summary>
        /// Starts with a default evaluator so reports can be filtered even if no evaluator is
        /// injected.
        /// </summary>
        private IPredicateEvaluator _predicateEvaluator = NoopPredicateEvaluator.Default;
        private IList<ReportOverviewCategory> _categories;

        public IUIFactory UIFactory { private get; set; }

        public IEntity Entity
        {
            set { _overview = (ReportOverview) value; }
        }

        public IPredicateEvaluator PredicateEvaluator
        {
            private get { return _predicateEvaluator; }
            set { _predicateEvaluator = value; }
        }

        public ILocalizer Localizer { private get; set; }

        public IVisibilityManager VisibilityManager { private get; set; }

        public IList<ReportOverviewCategory> Categories
        {
            get
            {
                // Built once; later changes to the overview entity or to visibility are not
                // reflected in the cached list.
                if (_categories == null)
                {
                    List<ReportOverviewCategory> categories = new List<ReportOverviewCategory>();
                    AddCategories(categories);
                    _categories = categories;
                }
                return _categories;
            }
        }

        private void AddCategories(List<ReportOverviewCategory> categories)
        {
            foreach (ReportCategory categoryEntity in _overview.Categories)
            {
                ReportOverviewCategory category = new ReportOverviewCategory(Localizer.Resolve(categoryEntity.Name), categoryEntity.ID);
                // The struct is passed by value, but AddReportPages still fills it because it adds
                // to the shared Reports list.
                AddReportPages(categoryEntity, category);
                if (category.Reports.Count > 0)
                {
                    categories.Add(category);
                }
            }
        }

        private void AddReportPages(ReportCategory categoryEntity, ReportOverviewCategory category)
        {
            foreach (ReportPage reportEntity in categoryEntity.ReportPages)
            {
                if (!VisibilityManager.IsVisible(reportEntity) || !PredicateEvaluator.Evaluate(reportEntity.VisibleIf))
                    continue;
                // The title falls back from ShortTitle to Title to ID, then gets the
                // "'ReportTitle" suffix before localizing. With no ShortTitle and Title
                // "Burndown", the key is "Burndown'ReportTitle". A null description stays null
                // instead of being localized.
                category.Reports.Add(new ReportOverviewReport(Localizer.Resolve((reportEntity.ShortTitle ?? reportEntity.Title ?? reportEntity.ID) + "'ReportTitle"), reportEntity.Description == null ? null : Localizer.Resolve(reportEntity.Description), reportEntity.ID));
            }
        }

        public IRenderer Analytics
        {
            // Null when the overview has no analytics entity; otherwise a fresh ProcessEntity call
            // on each read.
            get { return _overview.Analytics == null ? null : (UIFactory.ProcessEntity(_overview.Analytics)); }
        }

        #endregion
    }
}
