namespace ElviRa.Web.Webhook
{
    public interface IValidateWebhookSubscription
    {
        /// <summary>
        /// Validate whether the provided JSON string representing an unsaved webhook subscription is valid.
        /// </summary>
        CandidateWebhookSubscription ValidateCreate(string content);

        /// <summary>
        /// Validate whether the provided JSON string representing a saved webhook subscription is valid, returning a new subscription update instance.
        /// </summary>
        CandidateWebhookSubscription ValidateUpdate(string content);
    }
}
