using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.Domain.Calculations {
	///<summary>
	///Determines the Member that closed this asset.
	///</summary>
	public class ClosedBy : ClosedAuditBase, IRelationCalculation {
        /// <summary>
        /// The audit row's ChangedByID is returned as a relation to Member.
        /// </summary>
        public ClosedBy()
            : base("ChangedByID")
        {
        }

		public override AttributeType ResultType
		{
			get { return AttributeType.Relation; }
		}

		public string RelatedAssetToken { get { return "Member"; } }
	}
}
