/*
 * After a change is applied, this rule fails it when a workitem moves out of Deleted into any
 * other state while its super's final state is Closed.
 */
using System;

using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Contract;

namespace ElviRa.Domain.Rules
{
    public class CannotUndeleteWorkitemWithClosedSuper : RuleBase, IBusinessRule
    {
        readonly Expression _closed = (byte)AssetState.Closed;
        readonly Expression _deleted = (byte)AssetState.Deleted;
        readonly Expression _template = (byte)AssetState.Template;
        IAttributeDefinition _assetstate;
        IAttributeDefinition _epicstate;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _assetstate = meta.GetAttributeDefinition("Workitem.AssetState");
            _epicstate = meta.GetAttributeDefinition("Workitem.Super.AssetState");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // The state test compares the original with the final value. A workitem that was
            // already non-deleted therefore passes, even when its super is closed.
            Predicate orig = ctx.Original(_assetstate).EqualTo(_deleted);
            Predicate final = ctx.Final(_assetstate).NotEqualTo(_deleted);
            Predicate closed = ctx.Final(_epicstate).EqualTo(_closed);

            // This check runs as a postvalidation, so the super's state is read after the whole
            // change is applied.
            ctx.AddPostvalidation(ConditionalThrow(orig & final & closed));
        }
    }
}
