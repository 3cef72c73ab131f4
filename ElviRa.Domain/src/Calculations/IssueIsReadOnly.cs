/*
 * Adds nothing of its own; all behavior comes from ReverseCanUpdateAndNotDeadAndScopeNotClosed.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	public class IssueIsReadOnly : ReverseCanUpdateAndNotDeadAndScopeNotClosed {}
}
