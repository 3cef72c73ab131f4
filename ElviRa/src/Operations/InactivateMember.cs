/*
 * Four operations write Member.AssetState on the given oid and return the save result. Member
 * inactivation and collaborator inactivation both set MemberState.Inactive, ReactivateMember sets
 * Active, and ReactivateCollaborator sets Collaborator.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Operations {
    public class InactivateMember : BaseOperationExecutor {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            Asset asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(MetaModel.GetAttributeDefinition("Member.AssetState"), MemberState.Inactive);
            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
    }

    /// <summary>
    /// Writes the same Member attribute and the same value as InactivateMember.
    /// </summary>
    public class InactivateCollaborator : BaseOperationExecutor {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            Asset asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(MetaModel.GetAttributeDefinition("Member.AssetState"), MemberState.Inactive);
            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
    }

    /// <summary>
    /// Counterpart of InactivateMember that moves the same attribute back to MemberState.Active.
    /// </summary>
    public class ReactivateMember : BaseOperationExecutor {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            Asset asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(MetaModel.GetAttributeDefinition("Member.AssetState"), MemberState.Active);
            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
    }

    /// <summary>
    /// Restores the account to MemberState.Collaborator rather than Active, through the same
    /// Member.AssetState attribute that the other three operations write.
    /// </summary>
    public class ReactivateCollaborator : BaseOperationExecutor {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            Asset asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(MetaModel.GetAttributeDefinition("Member.AssetState"), MemberState.Collaborator);
            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
    }
}
