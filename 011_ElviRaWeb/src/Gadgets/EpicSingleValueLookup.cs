namespace ElviRa.Web.Gadgets
{
    using ElviRa.Localization.Strings;
    using ElviRa.Model.Meta;
    using ElviRa.Model;
    using ElviRa.Retrieval;
    using ElviRa.ServiceLocator;
    using ElviRa.Web.DomainModel.Data.Utilities;
    using ElviRa.Web.Util;
    
    public class EpicSingleValueLookup : SingleValueLookup
    {
        private readonly ILocalizer _localizer;

        protected override bool ShowMyself => false;

        protected override string ListMode => "compact";

        public EpicSingleValueLookup( IScriptSite scriptSite,  ITextLinkBuilder textLinkBuilder, IProvideValueFilters filterProvider, IEndowObjects endowmentService, IOidBuilder oidBuilder, ILocalizer localizer )
            : base( scriptSite, textLinkBuilder, filterProvider, endowmentService, oidBuilder, localizer ) {
            _localizer = localizer;
        }

    }
}
