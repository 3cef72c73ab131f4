/*
 * Configures the shared single-value lookup for choosing a milestone: the "myself" entry is hidden
 * and the list uses compact mode. All other behaviour comes from the base class.
 */
namespace ElviRa.Web.Gadgets
{
    using ElviRa.Model;
    using ElviRa.Retrieval;
    using ElviRa.ServiceLocator;
    using ElviRa.Web.Util;
    
    public class MilestoneSingleValueLookup : SingleValueLookup
    {
        protected override bool ShowMyself => false;

        protected override string ListMode => "compact";

        public MilestoneSingleValueLookup( IScriptSite scriptSite,  ITextLinkBuilder textLinkBuilder, IProvideValueFilters filterProvider, IEndowObjects endowmentService, IOidBuilder oidBuilder, ILocalizer localizer )
            : base( scriptSite, textLinkBuilder, filterProvider, endowmentService, oidBuilder, localizer ) {
        }
    }
}
