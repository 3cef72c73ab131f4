namespace ElviRa.Domain.Calculations
{
	/// <summary>
	/// to handle the justification of determining if the defect can be quicksigned up
	/// </summary>
	public class DefectIsQuickSignupValid : WorkitemIsQuickSignupValid
	{
	}
}
