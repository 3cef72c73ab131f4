/*
 * Reads the global field configuration and sets visibility or requiredness by attribute token.
 */
namespace ElviRa.Web.Models.Visibility {
    public interface IGlobalFieldConfigurationService {
        FieldConfiguration GetConfiguration();
        void SetVisibility(string attributeToken, bool visible);
        void SetRequiredness(string attributeToken, bool required);
    }
}
