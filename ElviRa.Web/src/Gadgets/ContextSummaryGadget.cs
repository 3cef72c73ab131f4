/*
 * Renders a breadcrumb for the primary scope context. It queries the context asset with a subquery
 * over its default hierarchy attribute and walks the result recursively. Each asset's name cell is
 * prepended with " > " separators, and a localized prefix goes in front last. The context oid and
 * name column are cached on first use. AddNeededAttributes adds the name attributes plus optional
 * state attributes to both queries before retrieval.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    public class ContextSummaryGadget : Gadget
    {
        private Oid _contextoid;
        private ColumnTerm _column;
        private bool _needsep;

        private Oid ContextOid
        {
            get
            {
                if (_contextoid == null)
                {
                    _contextoid = Global.ContextManager.PrimaryScopeContext;
                }
                return _contextoid;
            }
        }

        private ColumnTerm Column
        {
            get
            {
                if (_column == null)
                {
                    // The first term of a selection built from the context type's name attribute
                    // token supplies the name cell for every asset level.
                    _column = new ColumnSelection(ContextOid.AssetType.NameAttribute.Token)[0];
                }
                return _column;
            }
        }

        protected override ICompositeRenderable TopLevelElement
        {
            get {
                V1Span span = new V1Span();

                // A null context renders an empty span without standard attributes or prefix.
                if (!ContextOid.IsNull)
                {
                    IQuery2 q = new Query2(ContextOid);
                    IQuery2 sq = q.GetSubQuery(ContextOid.AssetType.DefaultHierarchyAttribute, true);
                    AddNeededAttributes(q);
                    AddNeededAttributes(sq);
                    QueryResult r = Global.ServicesFrontEnd.Retrieve(q);
                    // AddAsset runs once per asset visited, receiving the span through args[0].
                    Global.ServicesFrontEnd.RecurseAssetList(r.Assets, AddAsset, new object[] { span });
                    AddStandardAttributes(span);
                    span.PrependControl(Global.Loc.Resolve("Title'ContextSummaryPrefix"));
                }

                return span;
            }
        }

        private void AddNeededAttributes(IQuery2 q)
        {
            // Adds the name column's attributes for this query's asset type. AssetState and
            // IsInactive are added when defined, and the lookup exception for types lacking them
            // is ignored.
            q.Selection = AttributeSelection.Merge(q.Selection, Column[q.AssetType]);
            try
            {
                q.Selection.Add(q.AssetType.GetAttributeDefinition("AssetState"));
            }
            catch {}
            try
            {
                q.Selection.Add(q.AssetType.GetAttributeDefinition("IsInactive"));
            }
            catch { }
        }

        private void AddAsset(Asset node, Asset parent, int level, object[] args)
        {
            V1Span span = (V1Span)args[0];
            // Every asset after the first is preceded by a separator. Because both go to the
            // front, visiting A then B yields "B > A".
            if (_needsep) 
            {
                span.PrependControl(" &gt; ");
            }
            else
            {
                _needsep = true;
            }
            span.PrependControl(Column.GetCellContents(new CellArguments(node)));
        }
    }
}
