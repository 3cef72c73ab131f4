/*
 * Adds nothing of its own; all behavior comes from
 * CanUpdateAndNotClosedAndScopeNotClosedOrIsDeleted.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	public class GoalIsDeletable : CanUpdateAndNotClosedAndScopeNotClosedOrIsDeleted {}
}
