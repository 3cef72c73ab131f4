/// <summary>
/// Lists nineteen values, numbered implicitly from 0 for Backlog to 18 for Calendar.
/// </summary>
public enum TeamRoomPanelType 
{
	Backlog,
	Storyboard,
	IterationPlanningBoard,
	Taskboard,
	Testboard,
	ListView,
	Closed,
	Conversations,
	ActivityStream,
	Estimably,
	Scorecard,
	Goals,
	Issues,
	Retrospectives,
	CloseIteration,
	DependencyBoard,
	MemberCapacity,
	MemberPlanning,
	Calendar
}
