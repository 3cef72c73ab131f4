/*
 * Team column that shows historical velocity text from the team service. The window is the team's
 * target velocity period, or two months when none is set. The attribute definitions and the
 * service are static Lazy values, resolved on first use and shared by all instances. In view mode
 * the text is hidden when the team has no target velocity. In edit mode the span is registered
 * with client script, together with the period attribute token and a refresh URL.
 */
using System;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Helpers;

namespace ElviRa.Web
{
    public class HistoricalVelocityColumn : CustomColumnTerm
    {
        private static readonly Lazy<IAttributeDefinition> _velocityAttribute = new Lazy<IAttributeDefinition>(() => Helper.ToAttributeDefinition("Team.TargetVelocityValue"));
        private static readonly Lazy<IAttributeDefinition> _periodAttribute = new Lazy<IAttributeDefinition>(() => Helper.ToAttributeDefinition("Team.TargetVelocityPeriod"));
        /// <summary>
        /// The team service is resolved through the locator only on first access, then reused.
        /// </summary>
        private static readonly Lazy<ITeamService> _teamService = new Lazy<ITeamService>(Locator.Resolve<ITeamService>);

        public static readonly Duration DefaultWindow = new Duration(2, Duration.Unit.Months);

        private static IAttributeDefinition VelocityAttribute { get { return _velocityAttribute.Value; } }
        private static IAttributeDefinition PeriodAttribute { get { return _periodAttribute.Value; } }

        private static ITeamService TeamService { get { return _teamService.Value; } }
        /// <summary>
        /// Unlike the fields above, this resolves a new helper on every access.
        /// </summary>
        private static IUrlHelper Resolver { get { return Locator.Resolve<IUrlHelper>(); } }

        /// <summary>
        /// The base receives "AssetTypeKey"; token and name are the configured name with a "%"
        /// prefix.
        /// </summary>
        public HistoricalVelocityColumn(Profile.IProfile config) : base(config, "AssetTypeKey") { Token = Name = "%" + Config.Name; }


        public override bool ShowTitle { get { return false; } }

        public override AttributeSelection GetNeededAttributes(ControlManager.IControlManager controlManager)
        {
            // Only the velocity value and period are requested for this column.
            return new AttributeSelection(new[] { VelocityAttribute, PeriodAttribute });
        }

        public override string GetRawText(CellArguments args)
        {
            if (ShouldHideTargetVelocityText(args))
            {
                return string.Empty;
            }

            var window = GetTargetWindow(args);
            return TeamService.GetHistoricalVelocityText(args.Asset.Oid, window);
        }

        private bool ShouldHideTargetVelocityText(CellArguments args)
        {
            // Hides the text only when both hold: the velocity is null and the grid is in view
            // mode. In edit mode a team without a target velocity still shows its historical text.
            return new DB.Real(args.Asset.GetAttributeValue(VelocityAttribute)).IsNull && args.ControlMode == ControlMode.View;
        }

        private Duration GetTargetWindow(CellArguments args)
        {
            // A team with no period set uses DefaultWindow of two months.
            return args.Asset.GetAttributeValueOrDefault<Duration>(PeriodAttribute, DefaultWindow);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args)
        {
            // The span always exists, so hidden text leaves an empty span rather than no element.
            var span = new V1Span("historical-velocity") { GetRawText(args) };

            if (args.ControlMode == ControlMode.Edit)
            {
                // The shared configuration, with the period token and the refresh action URL, is
                // registered once per page.
                args.ScriptSite.RegisterOneTimeScript("V1Next.Gadgets.HistoricalVelocityColumn.Configure", "V1Next.Gadgets.HistoricalVelocityColumn.Configure(#,#)", PeriodAttribute.Token, Resolver.Action("Refresh", "HistoricalVelocity"));
                // Each row registers its own oid and span ID, so the client can tie updates to
                // that span.
                args.ScriptSite.RegisterScript("V1Next.Gadgets.HistoricalVelocityColumn.Register(#,#)", args.Asset.Oid.Token, span.ID);
            }

            return span;
        }
    }
}
