/*
 * Velocity column bound to a team's target velocity value and period, with two unit strings passed
 * to the base.
 */
namespace ElviRa.Web
{
    public class TargetVelocityColumn : VelocityColumn
    {
        public TargetVelocityColumn(Profile.IProfile config)
            : base(config
            , Helper.ToAttributeDefinition("Team.TargetVelocityValue")
            , Helper.ToAttributeDefinition("Team.TargetVelocityPeriod")
            , "Unit'Estimate'Grid"
            , "Unit'Estimate'RateDelimiter") { }
    }
}
