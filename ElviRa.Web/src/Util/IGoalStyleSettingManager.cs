/*
 * Goal style is Modern or Legacy, and it can be set either as the enum or from a string.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.Util
{
	public enum GoalStyle
	{
		Modern,
		Legacy
	}

	public interface IGoalStyleSettingManager
	{
		GoalStyle GoalStyleSetting { get; set; }

		void SetGoalStyle( string goalStyleSetting );
	}
}
