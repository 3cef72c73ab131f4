/*
 * Regression tests take their deletable rule unchanged from
 * CanUpdateAndNotClosedAndScopeNotClosedOrIsDeleted.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.Calculations
{
    public class RegressionTestIsDeletable : CanUpdateAndNotClosedAndScopeNotClosedOrIsDeleted
    {
    }
}
