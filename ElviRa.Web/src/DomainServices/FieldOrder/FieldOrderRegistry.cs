/*
 * Registers one shared field-order service instance for the whole container.
 */
using StructureMap;

namespace ElviRa.Web.DomainServices.FieldOrder {
    public class FieldOrderRegistry : Registry {
        public FieldOrderRegistry() {
            For<IFieldOrderService>().Singleton().Use<FieldOrderService>();
        }
    }
}
