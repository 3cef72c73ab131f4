/*
 * Drives a subscription gadget: the context token is pushed in, and for each attribute in
 * Dropdowns the gadget asks for its items, title, selected Oid and extra label.
 */
namespace ElviRa.Web.MetaRender {
    using System.Collections;
    using System.Collections.Generic;
    using ElviRa.Web.MetaControllers;

    public interface ISubscriptionGadgetController : IMetaController {
        string ContextOidToken { set; }
        string AnyText { get; }
        IEnumerable<IAttributeDefinition> Dropdowns { get; }
        Asset Subscription { get; }
        AssetList GetDropdownItems(IAttributeDefinition attribute);
        string ResolveTitle(IAttributeDefinition attribute);
        /// <summary>
        /// Overload that gives a title for a column term instead of an attribute definition.
        /// </summary>
        string ResolveTitle(ColumnTerm ctb);
        Oid GetSelected(IAttributeDefinition attribute);
        string GetExtraLabel(IAttributeDefinition attribute);
        string FilterText { get; }
        string TitleText { get; }
    }
}
