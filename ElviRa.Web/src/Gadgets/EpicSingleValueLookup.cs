/*
 * Configures the shared single-value lookup for choosing an epic: the "myself" entry is hidden and
 * the list uses compact mode. All other behaviour comes from the base class.
 */
namespace ElviRa.Web.Gadgets
{
    using ElviRa.Model;
    using ElviRa.Retrieval;
    using ElviRa.ServiceLocator;
    using ElviRa.Web.Util;
    
    public class EpicSingleValueLookup : SingleValueLookup
    {
        private readonly ILocalizer _localizer;

        protected override bool ShowMyself => false;

        protected override string ListMode => "compact";

        public EpicSingleValueLookup( IScriptSite scriptSite,  ITextLinkBuilder textLinkBuilder, IProvideValueFilters filterProvider, IEndowObjects endowmentService, IOidBuilder oidBuilder, ILocalizer localizer )
            : base( scriptSite, textLinkBuilder, filterProvider, endowmentService, oidBuilder, localizer ) {
            // The localizer is passed to the base and also kept here.
            _localizer = localizer;
        }

    }
}
