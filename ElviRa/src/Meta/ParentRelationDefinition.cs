/*
 * Defines a self-referencing parent relation: the owner and related types are the same asset type,
 * and the key column comes from the lineage handler. Derived names point to companion attributes
 * on the asset type, and each update queues a lineage check procedure as prevalidation.
 */
using ElviRa.Relational;

namespace ElviRa.Meta {
    internal class ParentRelationDefinition : SimpleRelationDefinition {
        readonly LineageHandler _lineage;

        /// <summary>
        /// lineage.KeyColumn is read in the base call, so a null lineage throws before the field is
        /// set.
        /// </summary>
        public ParentRelationDefinition(string name, AssetType assettype, string reciprocalname, bool isrequired, bool isreadonly, string validvaluesfilter, string newvalidvaluesfilter, string quickvaluesfilter, string newquickvaluesfilter, LineageHandler lineage, bool isbasic) : base(name, assettype, assettype, reciprocalname, isrequired, isreadonly, validvaluesfilter, newvalidvaluesfilter, quickvaluesfilter, newquickvaluesfilter, lineage.KeyColumn, isbasic) { _lineage = lineage; }

        public ParentRelationDefinition(AssetType assettype, ParentRelationDefinition basedef) : base(assettype, basedef) { _lineage = basedef._lineage; }

        public ParentRelationDefinition(ParentRelationDefinition originaldef, AssetType downcasttype) : base(originaldef, downcasttype) { _lineage = originaldef._lineage; }

        public ParentRelationDefinition(ParentRelationDefinition original, string newname) : base(original, newname) { _lineage = original._lineage; }

        /// <summary>
        /// A relation named "Parent" yields "ParentAndUp", "ParentMeAndUp" and "ParentAndMe".
        /// </summary>
        public string AndUpName { get { return Name + "AndUp"; } }
        public string MeAndUpName { get { return Name + "MeAndUp"; } }
        public string AndMeName { get { return Name + "AndMe"; } }

        /// <summary>
        /// Each access looks the companion attribute up again on the asset type by its derived
        /// name.
        /// </summary>
        public IAttributeDefinition AndUp { get { return AssetType.GetAttributeDefinition(AndUpName); } }
        public IAttributeDefinition MeAndUp { get { return AssetType.GetAttributeDefinition(MeAndUpName); } }
        public IAttributeDefinition AndMe { get { return AssetType.GetAttributeDefinition(AndMeName); } }

        /// <summary>
        /// The base update is queued first. Then the "Check_" procedure for the lineage table gets
        /// the asset ID and the final parent value, update.Final(this), as parameters.
        /// </summary>
        protected override void InternalQueueUpdate(AssetUpdate update, object value) {
            base.InternalQueueUpdate(update, value);
            //Pre-validation: avoid circular references
            var circ = new ProcedureStatement("Check_" + _lineage.Table);
            circ.Parameter(update.ID);
            circ.Parameter(update.Final(this));
            update.AddPrevalidation(circ);
        }

        /// <summary>
        /// Recursive tree-by delegates to the AndUp attribute with the flag set to true. The cast
        /// throws if that definition isn't an AttributeDefinition.
        /// </summary>
        protected override SubSelectBuilder InternalRecursiveTreeBy(SelectBuilder builder, AttributeDefinition originator) {
            return ((AttributeDefinition)AndUp).TreeBy(builder, originator, true);
        }
    }
}
