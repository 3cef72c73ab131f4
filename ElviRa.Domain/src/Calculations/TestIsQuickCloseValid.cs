/*
 * Tests reuse the work item inactivate rule unchanged as their quick-close check.
 */
namespace ElviRa.Domain.Calculations
{
    public class TestIsQuickCloseValid : WorkitemIsInactivateValid
    {        
    }
}
