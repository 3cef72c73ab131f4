/*
 * Post-processes the raw selected value of a read-only Ideas attribute. SelectValue reads the
 * value as the base class does and passes it, with the select context, to the wrapper delegate,
 * whose return becomes the final value.
 */
using System;

namespace ElviRa.Domain.Ideas {
    public class IdeaWrappedAttributeDefinition : IdeaAttributeDefinition {
        private readonly Func<IdeaSelectContext, object, object> _wrapper;

        internal IdeaWrappedAttributeDefinition(IdeaMetaModel metaModel, IdeaAssetType assetType, string name, AttributeType attributeType, Func<IdeaSelectContext, object, object> wrapper) : base(metaModel, assetType, name, attributeType, true, false, false, false, name) {
            _wrapper = wrapper;
        }

        internal override object SelectValue(IdeaSelectContext ctx) {
            return _wrapper(ctx, base.SelectValue(ctx));
        }
    }
}
