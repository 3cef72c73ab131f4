/*
 * Reads and saves the global delivery insights configuration.
 */
namespace ElviRa.Integrations.DeliveryInsights
{
    public interface IDeliveryInsightsConfigStorage
    {
        DeliveryInsightsConfigDTO GetGlobalConfig();
        void Save(DeliveryInsightsConfigDTO config);
    }
}
