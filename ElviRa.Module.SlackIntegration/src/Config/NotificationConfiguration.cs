/*
 * Per-member Slack notification settings: a named incoming webhook URL, a string id, and the text
 * result of the last post to that webhook.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ElviRa.Module.SlackIntegration.Config
{
    public class NotificationConfiguration
    {
        /// <summary>
        /// Every new instance gets a fresh GUID string as its id. A bound request body keeps that
        /// id unless the JSON sets Id. LastSlackResponse starts as an empty string rather than
        /// null.
        /// </summary>
        public NotificationConfiguration()
        {
            Id = Guid.NewGuid().ToString();
            LastSlackResponse = "";
        }
        
        [Required]
        [MaxLength(225, ErrorMessage = "Webhook Name Length Exceeds 225 Characters")]
        public string Name { get; set; }

        [Attributes.Url(ErrorMessage = "This is not a valid webhook URL")]
        [MaxLength(2000, ErrorMessage = "Webhook Length Exceeds 2000 Characters")]
        public string IncomingWebhookUrl { get; set; }
        public string LastSlackResponse { get; set; }
        public string Id { get; set; }

        /// <summary>
        /// Partial update: Name and IncomingWebhookUrl are replaced only when the argument's value
        /// is non-blank. Id and LastSlackResponse are never taken from the argument.
        /// </summary>
        public void UpdateWith(NotificationConfiguration notificationConfiguration)
        {
            if (!string.IsNullOrWhiteSpace(notificationConfiguration.Name))
                Name = notificationConfiguration.Name;
            if (!string.IsNullOrWhiteSpace(notificationConfiguration.IncomingWebhookUrl))
                IncomingWebhookUrl = notificationConfiguration.IncomingWebhookUrl;
        }
    }
}
