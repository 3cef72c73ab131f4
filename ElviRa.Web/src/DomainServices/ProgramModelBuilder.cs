/*
 * Supplies the program-specific pieces for the shared ModelBuilder base. Relations are delegated
 * to ProgramSummaryRelationshipBuilder. The quick action opens the scope label editor with the
 * program's token as AssetContext. The tab bar is keyed "program".
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices
{
    public class ProgramModelBuilder : ModelBuilder<ProgramHoverViewModel, ProgramSummaryViewModel>
    {
        private readonly ProgramSummaryRelationshipBuilder _programSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;

        public ProgramModelBuilder(ProgramSummaryRelationshipBuilder programSummaryRelationshipBuilder, 
            TabBarViewModelBuilder tabBarViewModelBuilder, IDatabase database, IStreamService streamService, 
            IMemberService memberService, ILinkService linkService) 
            : base(database, streamService, memberService, linkService)
        {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _programSummaryRelationshipBuilder = programSummaryRelationshipBuilder;
        }

        public override object Relations(string oidToken)
        {
            return _programSummaryRelationshipBuilder.Create(oidToken);
        }

        public override QuickAction QuickAction(string oidToken)
        {
            // A read-only action from the base class wins; the edit link is built only when that
            // call returns null.
            var quickAction = QuickActionIfReadOnly(oidToken);
            if (quickAction == null)
            {
                quickAction = new QuickAction
                {
                    Href = "popup:Gadgets/Admin/Projects/Programs/Controls/EditScopeLabel?AssetContext=" + oidToken, 
                    TextKey = "Link'Edit"
                };
            }

            return quickAction;
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            // Unlike the iteration and project builders, this calls Build without WithLinks.
            return _tabBarViewModelBuilder.Build("program", oidToken, selected);
        }
    }
}
