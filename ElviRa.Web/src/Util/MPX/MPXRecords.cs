/*
 * Byte-backed enumerations for record fields: duration type and unit, date order, time format, and
 * numeric item codes for resources and tasks. Every member has an explicit number, so reordering
 * members leaves values unchanged, but editing a number changes what that member casts to. A byte
 * limits values to the range 0 to 255.
 */
namespace ElviRa.Web.Util.MPX
{
	#region Enumerations

	public enum DurationType : byte
	{
		NotFixed = 0,
		Fixed = 1,
	}

	public enum DurationUnit : byte
	{
		Minutes = 0,
		Hours = 1,
		Days = 2,
		Weeks = 3,
	}

	public enum DateOrder : byte
	{
		MonthDayYear = 0,
		DayMonthYear = 1,
		YearMonthDay = 2,
	}
	public enum TimeFormat : byte
	{
		RegularTime = 0,
		MilitaryTime = 1,
	}

	/// <summary>
	/// No member has the value 0, so default(NumericResourceItem) is an unnamed value. The numbers
	/// skip and are not in order; for example, ActualCost = 32 is listed before ActualWork = 22.
	/// </summary>
	public enum NumericResourceItem : byte
	{
		Name = 1,
		Initials = 2,
		Group = 3,
		Code = 4,
		Text1 = 5,
		Text2 = 6,
		Text3 = 7,
		Text4 = 8,
		Text5 = 9,
		Notes = 10,
		EmailAddress = 11,
		PercentWorkComplete = 26,
		ActualCost = 32,
		ActualWork = 22,
		AccrueAt = 45,
		BaseCalendar = 48,
		CostPerUse = 44,
		ID = 40,
		MaxUnits = 41,
		OvertimeRate = 43,
		StandardRate = 42,
		UniqueID = 49,
	}

	/// <summary>
	/// Members are not listed in numeric order, and C# accepts duplicate values without error, so
	/// check a new number against every member. For example, Finish4 = 127 follows Finish3 = 65,
	/// and Start4 = 126 sits just below it.
	/// </summary>
	public enum NumericTaskItem : byte
	{
		Name = 1,
		WBS = 2,
		OutlineLevel = 3,
		Text1 = 4,
		Text2 = 5,
		Text3 = 6,
		Text4 = 7,
		Text5 = 8,
		Text6 = 9,
		Text7 = 10,
		Text8 = 11,
		Text9 = 12,
		Text10 = 13,
		Notes = 14,
		Contact = 15,
		Cost = 30,
		ActualCost = 32,
		BaselineCost = 31,
		RemainingCost = 33,
		Cost1 = 36,
		Cost2 = 37,
		Cost3 = 38,
		FixedCost = 35,
		Duration = 40,
		ActualDuration = 42,
		BaselineDuration = 41,
		RemainingDuration = 43,
		Duration1 = 46,
		Duration2 = 47,
		Duration3 = 48,
		Work = 20,
		ActualWork = 22,
		BaselineWork = 21,
		RemainingWork = 23,
		Finish = 51,
		Finish1 = 61,
		Finish2 = 63,
		Finish3 = 65,
		Finish4 = 127,
		Finish5 = 129,
		ActualFinish = 59,
		BaselineFinish = 57,
		Start = 50,
		Start1 = 60,
		Start2 = 62,
		Start3 = 64,
		Start4 = 126,
		Start5 = 128,
		ActualStart = 58,
		BaselineStart = 56,
		ConstraintDate = 68,
		Marked = 83,
		Milestone = 81,
		ID = 90,
		ConstraintType = 91,
		Delay = 92,
		Fixed = 80,
		BCWP = 86,
		BCWS = 85,
		Rollup = 84,
		PercentComplete = 44,
		PercentWorkComplete = 25,
		ResourceInitials = 73,
		ResourceNames = 72,
		Resume = 151,
		ResumeNoEarlierThan = 152,
		Stop = 150,
		Successors = 71,
		Predecessors = 70,
		OutlineNumber = 99,
		Priority = 95,
		Project = 97,
		SubprojectFile = 96,
		Flag1 = 110,
		Flag2 = 111,
		Flag3 = 112,
		Flag4 = 113,
		Flag5 = 114,
		Flag6 = 115,
		Flag7 = 116,
		Flag8 = 117,
		Flag9 = 118,
		Flag10 = 119,
		UniqueID = 98,
		UniqueIDPredecessors = 74,
		UniqueIDSuccessors = 75,
		HideBar = 123,
		UpdateNeeded = 136,
		Confirmed = 135,
		Number1 = 140,
		Number2 = 141,
		Number3 = 142,
		Number4 = 143,
		Number5 = 144,
	}

	#endregion
}
