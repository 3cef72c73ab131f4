/*
 * Defines the payload of a message-sent event: recipient token, occurrence time, title,
 * description and subscription name.
 */
using System;
namespace ElviRa.Contract.Domain.Events {
    public class MessageSent {
        public AssetSource AssetSource { get; set; }
        public string RecipientOidToken { get; set; }
        public DateTime DateOccurred { get; set; }
        public String Title { get; set; }
        public String Description { get; set; }
        public string SubscriptionName { get; set; }
    }
    /// <summary>
    /// Identifies the asset the message came from by token, name and number.
    /// </summary>
    public class AssetSource { 
        public string OidToken { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
    }
}
