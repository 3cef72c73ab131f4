using System;

namespace ElviRa.Integrations.CommitStream
{
    /// <summary>
    /// Used to display the asset details on things like STRY, DEFT
    /// </summary>
    public class CommitStreamAssetDetailConfigDTO
    {
        /// <summary>
        /// Whether or not the CommitStream information should be displayed
        /// </summary>
        public bool Display { get; set; }
        /// <summary>
        /// Url used to iframe the application at
        /// </summary>
        public string AppUrl { get; set; }
        /// <summary>
        /// Instance ID that corresponds to the JALVERIA instance
        /// </summary>
        public string InstanceId { get; set; }
        /// <summary>
        /// Api key used to filter which asset details to display
        /// </summary>
        public string ApiKey { get; set; }
        /// <summary>
        /// Creates an instance of a CommitStreamAssetDetailConfigDTO
        /// </summary>
        public CommitStreamAssetDetailConfigDTO()
        {
            this.AppUrl = String.Empty;
            this.InstanceId = String.Empty;
            this.ApiKey = String.Empty;
        }
    }
    /// <summary>
    /// Mode of a CommitStream config: "instance" for the instance-wide config, "digest" for one
    /// tied to a team room token.
    /// </summary>
    public class CommitStreamConfigModeDTO
    {
        private static readonly string ModeInstance = "instance";
        private static readonly string ModeDigest = "digest";

        public string type { get; set; }
        public Guid digestId { get; set; }
        public string teamRoomOidToken { get; set; }

        public bool configured { get; set; }
        public bool enabled { get; set; }
        public bool available { get; set; }

        /// <summary>
        /// Allow digests to use instance global digest
        /// This field should reside in the CommitStreamConfigDTO. The dto holds 'configMode' thus we do not need it here
        /// To remain semi-backwards-compatible, we're fudging the additional toggle into the already existing configMode DTO
        /// </summary>
        public bool useGlobalDigestId { get; set; }

        /// <summary>
        /// String fields start empty instead of null, so serialized output always has them.
        /// </summary>
        public CommitStreamConfigModeDTO()
        {
            this.type = String.Empty;
            this.digestId = Guid.Empty;
            this.teamRoomOidToken = String.Empty;
        }

        /// <summary>
        /// Only type is set; digestId stays Guid.Empty and the flags stay false.
        /// </summary>
        public static CommitStreamConfigModeDTO CreateInstance()
        {
            return new CommitStreamConfigModeDTO
            {
                type = ModeInstance,
            };
        }

        /// <summary>
        /// Digest configs are always tied to a specific teamroomoidtoken so there is no corresponding create instance
        /// </summary>
        public static CommitStreamConfigModeDTO CreateDigest(string teamRoomOidToken)
        {
            return new CommitStreamConfigModeDTO
            {
                type = ModeDigest,
                teamRoomOidToken = teamRoomOidToken
            };
        }
    }
    /// <summary>
    /// Instance-wide CommitStream settings; available and enabled are recomputed on each read by
    /// CommitStreamConfigStorage.
    /// </summary>
    public class CommitStreamConfigDTO
    {
        public CommitStreamConfigModeDTO configMode { get; set; }
        public string serviceUrl { get; set; }
        public Guid instanceId { get; set; }
        public Guid apiKey { get; set; }

        public Guid globalDigestId { get; set; }

        public bool configured { get; set; }
        public bool enabled { get; set; }
        public bool available { get; set; }

        public CommitStreamConfigDTO()
        {
            this.serviceUrl = String.Empty;
            this.instanceId = Guid.Empty;
            this.apiKey = Guid.Empty;
            // configMode defaults to instance mode so it is not null for a new object; stored data
            // may still lack it.
            this.configMode = CommitStreamConfigModeDTO.CreateInstance();
        }
    }
}
