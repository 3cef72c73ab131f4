namespace ElviRa.Web.DomainServices
{
    using ElviRa.Web.Models.Billing;

    /// <summary>
    /// Registration, usage and contact data for billing.
    /// </summary>
    public interface IBillingService
    {
        string CompareEditionsUrl { get; }
        string SupportUrl { get; }
        bool IsRegistered { get; }
        /// <summary>
        /// Reports whether the registration is stale and should be renewed.
        /// </summary>
        bool IsRegistrationStale { get; }

        /// <summary>
        /// Registers and returns the result.
        /// </summary>
        RegistrationResult Register();

        /// <summary>
        /// Get structured data for how many assets and users have been used at a specific date.
        /// </summary>
        Usage GetUsage();

        /// <summary>
        /// Gets a ready to bind object model of ElviRa contact information
        /// </summary>
        ElviRaContact GetElviRaContact();

        /// <summary>
        /// Attachment to selected opportunity
        /// </summary>
        Attachment GetAttachment(string opportunityId);
    }
}
