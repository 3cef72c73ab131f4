/*
 * Has the same GetConfiguration and SetRequiredness signatures as the global service, so a single
 * method pair can satisfy both.
 */
namespace ElviRa.Web.Models.Visibility
{
    public interface IRequiredFieldConfigurationService
    {
        FieldConfiguration GetConfiguration();
        void SetRequiredness(string attributeToken, bool required);
    }
}
