/*
 * A parent-child relation from an asset type to itself. The link comes from a lineage handler, and
 * its key column is the join column. Names for the derived views are formed by adding AndMe,
 * AndDown or MeAndDown to the relation name. The matching properties look those names up on the
 * asset type. Recursive tree selection is passed to the AndDown attribute, so that attribute must
 * be registered before a tree query runs.
 */
using ElviRa.Relational;

namespace ElviRa.Meta
{
    internal class ChildrenRelationDefinition : MultiRelationDefinition
    {
        private readonly LineageHandler _lineage;
        /// <summary>
        /// The asset type is passed as both the owning and the related type, so both ends of the
        /// relation are the same type. The lineage handler's key column is the join column.
        /// </summary>
        public ChildrenRelationDefinition
            (string name, AssetType assettype, string reciprocalname, string validvaluesfilter, string newvalidvaluesfilter, string quickvaluesfilter,
             string newquickvaluesfilter, LineageHandler lineage, bool isbasic)
            : base(name, assettype, assettype, reciprocalname, validvaluesfilter, newvalidvaluesfilter, quickvaluesfilter, newquickvaluesfilter, lineage.KeyColumn, isbasic)
        {
            _lineage = lineage;
        }

        /// <summary>
        /// Every copy constructor reuses the source definition's lineage handler instance rather
        /// than creating a new one.
        /// </summary>
        public ChildrenRelationDefinition(AssetType assettype, ChildrenRelationDefinition basedef) : base(assettype, basedef) { _lineage = basedef._lineage; }
        public ChildrenRelationDefinition(ChildrenRelationDefinition originaldef, AssetType downcasttype) : base(originaldef, downcasttype) { _lineage = originaldef._lineage; }
        public ChildrenRelationDefinition(ChildrenRelationDefinition originaldef, string newname) : base(originaldef, newname) { _lineage = originaldef._lineage; }

        public string AndMeName { get { return Name + "AndMe"; } }
        public string AndDownName { get { return Name + "AndDown"; } }
        public string MeAndDownName { get { return Name + "MeAndDown"; } }

        /// <summary>
        /// For a relation named Children this looks up ChildrenAndDown on the asset type and
        /// returns whatever that lookup gives for the name.
        /// </summary>
        public IAttributeDefinition AndDown { get { return AssetType.GetAttributeDefinition(AndDownName); } }

        public IAttributeDefinition MeAndDown { get { return AssetType.GetAttributeDefinition(MeAndDownName); } }

        public IAttributeDefinition AndMe { get { return AssetType.GetAttributeDefinition(AndMeName); } }

        protected LineageHandler Lineage { get { return _lineage; } }

        protected override SubSelectBuilder InternalRecursiveTreeBy(SelectBuilder builder, AttributeDefinition originator)
        {
            // The cast requires the registered AndDown attribute to be an AttributeDefinition. It
            // passes the originator through together with a true flag.
            return ((AttributeDefinition)AndDown).TreeBy(builder, originator, true);
        }
    }
}
