/*
 * Grid column for Epic rows that shows the chain of epics from the top-level epic down to the
 * row's own epic. RetrieveAncestry runs one query per call: it loads the row's asset with a
 * subselect of the epic and everything above it, ordered so the top comes first. GetValue turns
 * each epic into a link through the resolved IAncestryLinkFactory. GetCellContents passes that
 * value, read as a sequence of ancestry links, to a Razor partial. Export and string values use
 * the same ancestry, joined as plain names. Each of these calls runs its own retrieval.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices.Breadcrumbs;
using ElviRa.Web.DomainServices.Breadcrumbs.AncestryLinks;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web
{
    public class EpicPathColumn : CustomColumnTerm
    {
        /// <summary>
        /// First column term of a selection built from the Epic name attribute token.
        /// </summary>
        private readonly ColumnTerm _column;

        public EpicPathColumn(Profile.IProfile config) : base(config)
        {
            var epicType = Global.MetaModel.GetAssetType("Epic");
            AssetTypes = new AssetTypeSelection(new[] { epicType });
            _column = new ColumnSelection(epicType.NameAttribute.Token)[0];
            // Token and name are the configured name with a "%" prefix, and the title repeats that
            // name.
            Token = Name = "%" + Config.Name;
            Title = Name;
        }

        public override V1ControlRenderer GetCellContents(CellArguments args)
        {
            var ancestors = GetValue(args) as IEnumerable<AncestryLink>;
            return RenderBreadcrumbs(ancestors);
        }

        public override object GetValue(CellArguments args)
        {
            var epics = RetrieveAncestry(args);
            // With no ancestry the value is an empty div rather than a lineage.
            if (epics.IsEmpty())
            {
                return new V1Div();
            }

            var factory = Locator.Resolve<IAncestryLinkFactory>();
            // Links keep the query's order, top epic first; the factory's restricted link is
            // passed to the lineage along with them.
            var links = epics.Select(epic => factory.Get(epic)).ToList();
            return new EpicLineage(links, factory.GetRestrictedLink());
        }

        public override string GetStringValue(CellArguments args)
        {
            // The joined names are HTML-encoded, so markup characters in an epic name show as
            // text.
            return HttpUtility.HtmlEncode(GetExportValue(args));
        }

        public override object GetExportValue(CellArguments args)
        {
            var ancestry = RetrieveAncestry(args);
            // For a parent epic "A" above the row's epic "B", the result is "A / B". An epic
            // without a Name attribute adds an empty entry between separators.
            return ancestry.Select(epic => epic.GetAttribute("Name")?.Value).Join(" / ");
        }

        private AssetList RetrieveAncestry(CellArguments args)
        {
            var query = BuildQuery(args.Asset.Oid);
            var result = Global.ServicesFrontEnd.Retrieve(query);
            var epic = result.Assets.FirstOrDefault();
            // The subselect results come back as children of the row's asset; if the query returns
            // no asset, the ancestry is an empty list.
            return epic?.Children ?? new AssetList();
        }

        private IQuery2 BuildQuery(Oid oid)
        {
            var countAttributeDefinition = Global.MetaModel.GetAttributeDefinition("Epic.SuperAndUp.@Count");
            var subselectDefinition = Global.MetaModel.GetAttributeDefinition("Epic.SuperMeAndUp:Epic");
            // Deleted assets are included both in the outer query and in the subquery, so a path
            // through a deleted epic still resolves.
            var query = new Query2(oid) { ConsiderDeleted = true };
            var subquery = query.GetSubQuery(subselectDefinition, false);
            subquery.ConsiderDeleted = true;
            subquery.Select("Super");
            // The super count is selected so the subquery can be sorted on it below.
            subquery.Select(countAttributeDefinition);
            subquery.Select("Super.Name");
            subquery.Select("Name");
            subquery.Select("Order");
            subquery.Select("AssetState");
            subquery.Select("IsInactive");
            subquery.Select("IsDeleted");
            // Sorting by how many supers each epic has, ascending, puts the top-level epic first
            // and the row's own epic last.
            subquery.OrderBy = subquery.OrderBy.MajorSort(countAttributeDefinition, Order.Ascending);
            return query;
        }

        private V1ControlRenderer RenderBreadcrumbs(IEnumerable<AncestryLink> ancestors)
        {
            var breadcrumb = new V1Div();
            var viewModel = new EpicPathViewModel
            {
                AncestryLinks = ancestors,
                UniqueMountId = Guid.NewGuid().ToString(),
                Width = "min-width:300px; max-width:300px;"
            };
            var viewData = new ViewDataDictionary { { "viewmodel", viewModel } };
            var viewBodyString = RazorUtility.GetRazorViewAsString(viewData, "~/Views/Epic/_epic_path_partial.cshtml");

            breadcrumb.AddControl(viewBodyString);
            return breadcrumb;
        }
    }
}
