/*
 * Maps application and grant assets for managing access grants. Application and PublicApplication
 * both map the Application asset type with different attribute sets. Grant reads its application's
 * name and public flag through the Application relation.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    [AssetType("Application")]
    public class Application : DTO
    {
        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("Description")]
        public string Description { get; set; }

        [AttributeDefinition("Owner.Username")]
        public string Username { get; set; }

        [AttributeDefinition("IsRevoked")]
        public bool IsRevoked { get; set; }
    }

    /// <summary>
    /// Maps the same asset type as Application but exposes only Name.
    /// </summary>
    [AssetType("Application")]
    public class PublicApplication : DTO
    {
        [AttributeDefinition("Name")]
        public string Name { get; set; }
    }

    [AssetType("Grant")]
    public class Grant : DTO
    {
        [AttributeDefinition("Number")]
        public string Number { get; set; }

        [AttributeDefinition("Owner.Username")]
        public string Username { get; set; }

        [AttributeDefinition("Token")]
        public string Token { get; set; }

        [AttributeDefinition("IsRevoked")]
        public bool IsRevoked { get; set; }

        /// <summary>
        /// Read through the grant's Application relation, as is Name below.
        /// </summary>
        [AttributeDefinition("Application.IsPublic")]
        public bool IsPublic { get; set; }

        [AttributeDefinition("Application.Name")]
        public string Name { get; set; }

        [AttributeDefinition("Category")]
        public string Category { get; set; }

        /// <summary>
        /// Not a mapped attribute; the icon service is resolved and queried on every read.
        /// </summary>
        public string IconMarkup {
            get {
                var service = ServiceLocator.Locator.Resolve<IAssetIconService>();
                return service.GetAssetIconMarkup("Grant");
            }
        }
    }
}
