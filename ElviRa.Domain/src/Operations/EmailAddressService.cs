/*
 * Chooses the sender address. It returns the system agent when configured to always send from it,
 * the agent's email under the author's display name when the author's address is invalid, and
 * otherwise the author.
 */
namespace ElviRa.Domain.Operations
{
    public class EmailAddressService
    {
        public EmailAddress DetermineAuthorAddress(EmailAddress agent, EmailAddress author, SmtpConfiguration config)
        {
            if (config.AlwaysSendFromSystem)
                return agent;

            if (!author.IsValid())
                return new EmailAddress(agent.Email, author.DisplayName);

            return author;
        }
    }
}
