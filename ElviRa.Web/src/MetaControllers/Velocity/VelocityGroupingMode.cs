/*
 * Velocity grouping choices; None comes first, so it is the default value.
 */
namespace ElviRa.Web.MetaControllers.Velocity
{
    public enum VelocityGroupingMode
    {
        None,
        Project,
        Status,
        Priority
    }
}
