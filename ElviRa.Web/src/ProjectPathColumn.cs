/*
 * Renders a scope's path as a column. It queries the row's root scope together with a sub-query
 * along that asset type's default hierarchy attribute, then flattens the returned assets
 * depth-first and reverses them. Each query level is given the name column, plus AssetState and
 * IsInactive where the type defines them. The cell shows the list as ancestry links through a
 * Razor partial, while text and export output join the names with " / ".
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices.Breadcrumbs;
using ElviRa.Web.DomainServices.Breadcrumbs.AncestryLinks;
using ElviRa.Web.Util;
using ElviRa.Web.Models;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web {
    public class ProjectPathColumn : CustomColumnTerm {
        private readonly ColumnTerm _column;

        /// <summary>
        /// Subclasses can override this to start the path from a different asset than the row's own
        /// Oid.
        /// </summary>
        protected virtual Oid RootProjectOid(CellArguments args) {
            return args.Asset.Oid;
        }

        public ProjectPathColumn(ElviRa.Profile.IProfile config)
            : base(config) {

            AssetTypes = new AssetTypeSelection(new IAssetType[1] { AssetType});

            Token = Name = "%" + Config.Name;
            Title = Name;


            // Keeps the first term of Scope.Name; AddNeededAttributes later resolves it for each
            // query's asset type.
            _column = new ColumnSelection("Scope.Name")[0];
        }

        protected virtual IAssetType AssetType {
            get { return Meta.GetAssetType("Scope"); }
        }

        private AssetList GetProjectPathData(CellArguments args) {
            var rootProjectOid = RootProjectOid(args);
            
            var q = new Query2(rootProjectOid);
            // The sub-query follows the root type's default hierarchy attribute; Recurse later
            // walks the returned assets' Children to collect these results.
            var qSub = q.GetSubQuery(rootProjectOid.AssetType.DefaultHierarchyAttribute, true);

            // Both levels need the name and state attributes, because every asset in the flattened
            // path is read for Name.
            AddNeededAttributes(q);
            AddNeededAttributes(qSub);

            var queryResults = Global.ServicesFrontEnd.Retrieve(q);
            return queryResults.Assets;
        }

        private void AddNeededAttributes(IQuery2 q) {
            
            q.Selection = AttributeSelection.Merge(q.Selection, _column[q.AssetType]);

            IAttributeDefinition attrDef;
            if(q.AssetType.TryGetAttributeDefinition("AssetState", out attrDef))
                q.Selection.Add(attrDef);

            if(q.AssetType.TryGetAttributeDefinition("IsInactive", out attrDef))
                q.Selection.Add(attrDef);
        }

        /// <summary>
        /// Appends each scope before its children (pre-order), so a root A with child B, whose
        /// child is C, gives the list A, B, C.
        /// </summary>
        protected void Recurse(AssetList scopes, AssetList scopePath) {
            foreach(var scope in scopes) {
                scopePath.Add(scope);
                if (scope.Children != null && scope.Children.Count > 0)
                    Recurse(scope.Children, scopePath);
            }
        }

        public IEnumerable<Asset> GetProjects(CellArguments args) {
            var assetList = new AssetList();
            Recurse(GetProjectPathData(args), assetList);
            // Reversal turns A, B, C into C, B, A, so the last asset reached comes first.
            return assetList.Reverse();
        }

        public override object GetValue(CellArguments args) {
            var projects = GetProjects(args);
            var ancestryLinkFactory = Locator.Resolve<IAncestryLinkFactory>();
            if (projects == null)
                return null;

            return from scope in projects
                   select ancestryLinkFactory.Get(scope);
        }

        public override Controls.V1ControlRenderer GetCellContents(CellArguments args) {
            // A fresh GUID on each call gives every rendered cell its own mount id.
            var model = new ProjectPathViewModel {
                UniqueMountId = System.Guid.NewGuid().ToString(),
                Width = "min-width:300px; max-width:300px;",
                AncestryLinks = GetValue(args) as IEnumerable<AncestryLink>
            };

            var result = new Controls.V1Div();
            var viewData = new ViewDataDictionary {
                { "viewmodel", model }
            };

            var view = RazorUtility.GetRazorViewAsString(viewData, "~/Views/Shared/_project-path-partial.cshtml");

            result.AddControl(view);

            return result;
        }

        public override string GetStringValue(CellArguments args) {
            // HTML-encodes the joined names so they display as text inside markup.
            return System.Web.HttpUtility.HtmlEncode(GetExportValue(args));
        }

        public override object GetExportValue(CellArguments args) {
            var projects = GetProjects(args);
            // Example: the path C, B, A yields "C / B / A".
            return projects.Select(p => p.GetAttribute("Name").Value).Join(" / ");
        }
    }
}
