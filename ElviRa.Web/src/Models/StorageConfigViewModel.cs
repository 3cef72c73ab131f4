/*
 * Carries storage settings as text (provider, access and secret keys, region, bucket and
 * expiration) plus an enabled flag.
 */
namespace ElviRa.Web.Models
{
    /// <summary>
    /// Storage config view model
    /// </summary>
    public class StorageConfigViewModel
    {
        public string StorageProvider { get; set; }

        public string AccessKey { get; set; }

        public string SecretKey { get; set; }

        public string Region { get; set; }

        public string Bucket { get; set; }

        public string Expiration { get; set; }

        public bool IsEnabled { get; set; }
    }
}
