/*
 * A velocity-style column that shows a team's target swag value per target swag period, using the
 * given localization keys for the unit and rate delimiter text.
 */
using ElviRa.Profile;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa;

namespace ElviRa.Web {
    public class TargetSwagColumn : VelocityColumn {
        public TargetSwagColumn(IProfile config)
            : base(config, Helper.ToAttributeDefinition("Team.TargetSwagValue"), Helper.ToAttributeDefinition("Team.TargetSwagPeriod"), "Unit'Swag'Grid", "Unit'Estimate'RateDelimiter") {
        }
    }
}
