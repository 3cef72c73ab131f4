/*
 * Goal inactivation and reactivation share one helper that writes Goal.AssetState onto a fresh
 * asset built from the oid and saves it with the caller's change comment. The two subclasses
 * differ only in the GoalState value they pass.
 */
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Operations
{
    public abstract class GoalOperation : BaseOperationExecutor
    {
        /// <summary>
        /// Sets only the goal's state, without reading it first.
        /// </summary>
        protected static object SetState(GoalState state, Oid oid, IServices svc, IMetaModel meta, string changeComment)
        {
            // The attribute is looked up by the Goal type's name, not from the oid's own asset
            // type.
            IAttributeDefinition goalStateAttributeDefinition = meta.GetAttributeDefinition("Goal.AssetState");
            Asset goalAsset = new StandardAsset(oid);
            goalAsset.SetCalculatedAttribute(goalStateAttributeDefinition, state);
            // The save result is returned unchanged as the operation's result.
            return svc.Save(goalAsset, SaveReason.ExecuteOperation, changeComment);
        }
    }

    public class InactivateGoal : GoalOperation
    {
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment)
        {
            return GoalOperation.SetState(GoalState.Inactive, oid, svc, MetaModel, changeComment);
        }
    }
    public class ReactivateGoal : GoalOperation
    {
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment)
        {
            return GoalOperation.SetState(GoalState.Active, oid, svc, MetaModel, changeComment); 
        }
    }
}
