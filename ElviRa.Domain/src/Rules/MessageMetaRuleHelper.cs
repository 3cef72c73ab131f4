namespace ElviRa.Domain.Rules {
    /// <summary>
    /// Names of the message attributes the message rules and calculations read.
    /// </summary>
    public static class MessageMetaRuleHelper {
        public const string IsSentAttribute = "IsSent";
    }
}
