/*
 * Reports the capacity level (Off, ByMember or ByMemberByTeam) together with a settable enabled
 * flag.
 */
namespace ElviRa.Web.Util
{
	public enum CapacityLevel
	{
		Off,
		ByMember,
		ByMemberByTeam
	}

	public interface ICapacityLevelManager
	{
		CapacityLevel Level { get; }
		bool IsCapacityPlanningEnabled { get; set; }
	}
}
