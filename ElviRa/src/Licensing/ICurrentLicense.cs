/*
 * Current license facts: registration key, customer id, and the active-user limit or unlimited
 * flag.
 */
namespace ElviRa.Licensing
{
    public interface ICurrentLicense
    {
        bool IsUnlimitedActiveUsers { get; }
        string RegistrationKey { get; }
        string CustomerId { get; }
        int MaxAllowedActiveUsers { get; }
    }
}
