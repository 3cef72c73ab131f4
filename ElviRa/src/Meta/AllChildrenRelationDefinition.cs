/*
 * Describes the relation from an asset to all of its descendants through a lineage table. The
 * parent side reads the lineage ancestor column and the child side reads the descendant column.
 * EstablishHierarchy links the parent and child select builders by passing the parent's ID column
 * and the child's ID and key columns to SetHierarchy.
 */
using ElviRa.Relational;

namespace ElviRa.Meta
{
	internal class AllChildrenRelationDefinition : LineageRelationDefinition
	{
		public AllChildrenRelationDefinition(string name, AssetType assettype, AssetType relatedassettype, string reciprocalname, LineageHandler lineage, bool includeself, int maxdepth, bool isbasic)
			: base(name, assettype, relatedassettype, reciprocalname, lineage, includeself, maxdepth, isbasic)
		{
		}

		public AllChildrenRelationDefinition(AllChildrenRelationDefinition original, string newname)
			: base(original, newname)
		{
		}

		public AllChildrenRelationDefinition(AssetType assettype, AllChildrenRelationDefinition basedef)
			: base(assettype, basedef)
		{
		}

		public AllChildrenRelationDefinition(AllChildrenRelationDefinition originaldef, AssetType downcasttype)
			: base(originaldef, downcasttype)
		{
		}

		protected override string ParentColumn
		{
			get { return Lineage.AncestorColumn; }
		}

		protected override string ChildColumn
		{
			get { return Lineage.DescendantColumn; }
		}

		/// <summary>
		/// The parent's main table is used as already joined, while the child's asset table is
		/// enlisted from the child asset type. The lineage ID column supplies both ids, and the key
		/// column is passed as the child's key.
		/// </summary>
		protected override void EstablishHierarchy(SelectBuilder parent, SelectBuilder child)
		{
			var parenttable = parent.ProjectionMain.MainTable;
			var childtable = ChildAssetType.EnlistAssetTable(child.ProjectionMain);
			var parentid = parent.ProjectionMain.EnlistColumn(parenttable[Lineage.IDColumn]);
			var childid = child.ProjectionMain.EnlistColumn(childtable[Lineage.IDColumn]);
			var childkey = child.ProjectionMain.EnlistColumn(childtable[Lineage.KeyColumn]);
			child.SetHierarchy(parentid, childid, childkey);
		}
	}
}
