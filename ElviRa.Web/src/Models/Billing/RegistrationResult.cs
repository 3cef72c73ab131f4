/*
 * Outcome of a registration; Success has value 0, so it is also the enum's default.
 */
namespace ElviRa.Web.Models.Billing
{
    public enum RegistrationResult
    {
        Success,
        Failure,
        CannotProceed
    }
}
