/*
 * Registers IRenderer implementations found in a StructureMap scan, each named after its class.
 * Only concrete classes that implement IRenderer and whose names end in Renderer qualify.
 */
using System;
using System.Linq;
using StructureMap;
using StructureMap.Graph;
using StructureMap.Graph.Scanning;
using ElviRa.Utility.Extensions;
using ElviRa.Web.MetaRender;

namespace ElviRa.Web.MetaRender {
    public class RendererConvention : IRegistrationConvention {
        public void ScanTypes(TypeSet types, Registry registry) {
            foreach (var type in types.AllTypes()) Process(type, registry);
        }

        public void Process(Type type, Registry registry) {
            if (!type.IsClass || type.IsAbstract ||
                !(type.GetInterfaces().Contains(typeof (IRenderer))) ||
                !type.Name.EndsWithOrdinal("Renderer")) return;

            // A class whose name ends in PageRenderer or ActionMenuRenderer is not registered
            // itself; the fixed type is registered under its name instead. Example:
            // FooPageRenderer registers PageRenderer named FooPageRenderer.
            if (type.Name.EndsWithOrdinal(nameof(PageRenderer))) {
                registry.AddType(typeof (IRenderer), typeof (PageRenderer), type.Name);
                return;
            }

            if (type.Name.EndsWithOrdinal("ActionMenuRenderer")){
                registry.AddType(typeof(IRenderer), typeof (ActionMenuRenderer), type.Name);
                return;
            }
            registry.AddType(typeof (IRenderer), type, type.Name);
        }
    }
}
