/*
 * Looks up the bulk updater registered in the service locator under the attribute type's string
 * name.
 */
extern alias V1Contract;

using ElviRa.ServiceLocator;

namespace ElviRa.AssetRepository.Bulk.Updaters
{
    public static class BulkAttributeTypeUpdaters
    {
        public static IBulkAttributeTypeUpdater FindUpdaterForAttributeType(AttributeType attributeType)
        {
            return Locator.Resolve<IBulkAttributeTypeUpdater>(attributeType.ToString());
        }
    }
}
