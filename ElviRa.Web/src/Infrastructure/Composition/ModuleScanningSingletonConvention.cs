using System;
using System.Configuration;
using System.Reflection;
using ElviRa.Infrastructure.Composition;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using StructureMap;
using StructureMap.Graph;
using StructureMap.Graph.Scanning;

namespace ElviRa.Web.Infrastructure.Composition
{
    /// <summary>
    /// Applies the default conventions, and also registers every IModule type as a singleton so it
    /// is built only once.
    /// </summary>
    public class ModuleScanningSingletonConvention : DefaultConventionScanner
    {
        public override void ScanTypes(TypeSet types, Registry registry) {
            base.ScanTypes(types, registry);

            foreach (var type in types.FindTypes(TypeClassification.Concretes)) {
                if (typeof(IModule).IsAssignableFrom(type)) {
                    registry.For(type).Singleton().Use(type);
                }
            }
        }

        public static void ScanForModules(IAssemblyScanner scanner)
        {
            var config = new ConfigurationReader(ConfigurationManager.AppSettings);
            // Only assemblies whose full name contains "ElviRa.Module" are scanned. Each one can
            // be turned off with the app setting "<AssemblyName>.Enabled"; without the setting it
            // is on.
            scanner.AssembliesFromApplicationBaseDirectory(asm => asm.FullName.ContainsIgnoringCase("ElviRa.Module") && config.GetBool(asm.GetName().Name + ".Enabled", true));
            scanner.Convention<ModuleScanningSingletonConvention>();
        }
    }
}
