/*
 * Shows a team's historical swag text, computed by the team service over the team's target swag
 * period. In edit mode it also registers client scripts that refresh that text. The attribute
 * definitions and the team service are resolved once through static Lazy fields and shared by all
 * instances, while the URL helper is resolved on each use. GetCellContents wraps GetRawText in a
 * span. In edit mode it then registers a one-time configuration call with the period attribute
 * token and the refresh action URL, plus a per-row registration tied to the span's ID.
 */
using System;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Web.ControlManager;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Controls;
using ElviRa.Web.Helpers;
using ElviRa;

namespace ElviRa.Web {
    public class HistoricalSwagColumn : CustomColumnTerm {
        static IAttributeDefinition SwagAttribute { get { return _swagAttribute.Value; } }
        static IAttributeDefinition PeriodAttribute { get { return _periodAttribute.Value; } }

        static ITeamService TeamService { get { return _teamService.Value; } }
        static IUrlHelper Resolver { get { return Locator.Resolve<IUrlHelper>(); } }

        static readonly Lazy<IAttributeDefinition> _swagAttribute = new Lazy<IAttributeDefinition>(() => Helper.ToAttributeDefinition("Team.TargetSwagValue"));
        static readonly Lazy<IAttributeDefinition> _periodAttribute = new Lazy<IAttributeDefinition>(() => Helper.ToAttributeDefinition("Team.TargetSwagPeriod"));
        static readonly Lazy<ITeamService> _teamService = new Lazy<ITeamService>(Locator.Resolve<ITeamService>);
        /// <summary>
        /// The window used when the team has no target swag period set.
        /// </summary>
        public static readonly Duration DefaultWindow = new Duration(2, Duration.Unit.Months);

        public HistoricalSwagColumn(IProfile config) : base(config, "AssetTypeKey") 
        {
            Token = Name = "%" + Config.Name;
        }
        public override bool ShowTitle {
            get { return false; }
        }
        public override AttributeSelection GetNeededAttributes(IControlManager controlManager) {
            return new AttributeSelection { SwagAttribute, PeriodAttribute };
        }

        public override string GetRawText(CellArguments args) {
            // Text is hidden only when the target swag value is null and the cell is in view mode.
            // In edit mode the text shows even without a target.
            if (ShouldHideTargetSwagText(args)) return string.Empty;
            
            // The team's own period, or DefaultWindow when unset.
            var window = GetTargetWindow(args);
            return TeamService.GetHistoricalSwagText(args.Asset.Oid, window);
        }

        private Boolean ShouldHideTargetSwagText(CellArguments args)
        {
            return (new DB.Real(args.Asset.GetAttributeValue(SwagAttribute)).IsNull
                    && args.ControlMode == ControlMode.View);
        }

        private Duration GetTargetWindow(CellArguments args) {
            return args.Asset.GetAttributeValueOrDefault(PeriodAttribute, DefaultWindow);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            V1ControlRenderer container = new V1Span("historical-swag") { GetRawText(args) };
            
            if (args.ControlMode == ControlMode.Edit) {
                // Keyed by the configure name, so this setup is registered once however many rows
                // render.
                args.ScriptSite.RegisterOneTimeScript(
                    "V1Next.Gadgets.HistoricalSwagColumn.Configure", 
                    "V1Next.Gadgets.HistoricalSwagColumn.Configure(#,#)", 
                    PeriodAttribute.Token,
                    Resolver.Action("Refresh", "HistoricalSwag"));
                // Registered for every row, linking the asset's token to this cell's container ID.
                args.ScriptSite.RegisterScript(
                    "V1Next.Gadgets.HistoricalSwagColumn.Register(#,#)", 
                    args.Asset.Oid.Token, 
                    container.ID);
            }
            return container;
        }
    }
}
