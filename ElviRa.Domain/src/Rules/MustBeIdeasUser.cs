/*
 * Prevalidation that rejects the change unless the user making it (ctx.ChangedBy) has an
 * IdeasUserCache row whose Member is that user.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class MustBeIdeasUser : RuleBase, IBusinessRule
    {
        IAssetType _ideasUserCacheType;
        IAttributeDefinition _memberDef;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _ideasUserCacheType = meta.GetAssetType("IdeasUserCache");
            _memberDef = _ideasUserCacheType.GetAttributeDefinition("Member");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var selectstatement = new SimpleSelectStatement();
            var table = ctx.EnlistAssetTable(_ideasUserCacheType, selectstatement, null);

            // The condition matches on the changing user, not on the asset being saved, so the
            // check concerns who makes the change.
            ctx.SetCondition(_memberDef, true, ctx.ChangedBy, selectstatement, table);
            ctx.AddPrevalidation(ConditionalThrow(Predicate.NotExists(selectstatement)));
        }
    }
}
