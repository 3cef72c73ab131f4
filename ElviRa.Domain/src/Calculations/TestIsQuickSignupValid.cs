/*
 * Tests reuse the work item quick-signup rule without changes.
 */
namespace ElviRa.Domain.Calculations
{
    public class TestIsQuickSignupValid : WorkitemIsQuickSignupValid
    {
    }
}
