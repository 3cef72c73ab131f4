namespace ElviRa.Web.Eventing
{
    public class Member
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
    }

    public class Avatar
    {
        /// <summary>
        /// A stream rather than bytes, so reading it moves its position.
        /// </summary>
        public System.IO.Stream Content;
        public string ContentType;
    }

    public class MentionedAsset
    {
        public string Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Null when the mentioned type has no Number.
        /// </summary>
        public string Number { get; set; }
        public string AssetType { get; set; }
    }

    public class ExpressionImage
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
