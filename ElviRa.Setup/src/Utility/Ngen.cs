/*
 * Helpers for ngen: building a root executable whose references list the assemblies to precompile,
 * writing its config from a sample, and running the framework's ngen.exe for a given bitness.
 * CreateRoot and CreateConfig each take a backup of their target path before writing and return
 * it, so the caller can restore or discard the previous file. Install and Uninstall do nothing
 * when no ngen.exe is found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ElviRa.Setup.Progress;

namespace ElviRa.Setup.Utility
{
    public static class Ngen
    {
        /// <summary>
        /// The root is written to outputFolder/moduleName.exe; the backup is made first, so an
        /// existing file there can be restored after it is overwritten.
        /// </summary>
        public static FileSys.Backup CreateRoot(string outputFolder, string moduleName, Version version, IEnumerable<string> referencedAssemblyNames, out ManagedAssembly root)
        {
            var fileName = Path.Combine(outputFolder, moduleName) + ".exe";
            var backup = FileSys.MakeBackup(fileName);
            var fullName = _CreateRoot(fileName, moduleName, version, referencedAssemblyNames);
            root = new ManagedAssembly(fileName, fullName);
            return backup;
        }

        private static string _CreateRoot(string fileName, string moduleName, Version version, IEnumerable<string> referencedAssemblyNames)
        {
            // The module is built with Mono.Cecil as a console executable for the .NET 4.0
            // runtime, holding no code, only an assembly reference for each name parsed from the
            // list.
            var assemblyName = new Mono.Cecil.AssemblyNameDefinition(moduleName, version);
            var parameters = new Mono.Cecil.ModuleParameters { Kind = Mono.Cecil.ModuleKind.Console, Runtime = Mono.Cecil.TargetRuntime.Net_4_0 };
            var assembly = Mono.Cecil.AssemblyDefinition.CreateAssembly(assemblyName, moduleName, parameters);
            foreach (var refName in referencedAssemblyNames)
            {
                var asmName = Mono.Cecil.AssemblyNameReference.Parse(refName);
                assembly.MainModule.AssemblyReferences.Add(asmName);
            }
            var writeParameters = new Mono.Cecil.WriterParameters();
            assembly.Write(fileName, writeParameters);
            return assembly.FullName;
        }

        public static FileSys.Backup CreateConfig(string assemblyFileName, string sampleConfig)
        {
            var configFileName = assemblyFileName + ".config";
            var backup = FileSys.MakeBackup(configFileName);
            _CreateConfig(configFileName, sampleConfig);
            return backup;
        }

        private static void _CreateConfig(string configFileName, string sampleConfig)
        {
            // Only configuration/runtime/assemblyBinding, in the asm.v1 namespace, is copied from
            // the sample; if any of the three levels is missing the method returns and no config
            // file is written, though CreateConfig has already made the backup.
            var doc = new System.Xml.XPath.XPathDocument(sampleConfig);
            var nav = doc.CreateNavigator();

            // <configuration>
            if (!nav.MoveToChild("configuration", ""))
                return;

            // <runtime>
            if (!nav.MoveToChild("runtime", ""))
                return;

            // <assemblyBinding>
            if (!nav.MoveToChild("assemblyBinding", "urn:schemas-microsoft-com:asm.v1"))
                return;

            var settings = new System.Xml.XmlWriterSettings { Indent = true };
            using (var writer = System.Xml.XmlWriter.Create(configFileName, settings))
            {
                writer.WriteStartElement("configuration");
                writer.WriteStartElement("runtime");
                // WriteSubtree copies the assemblyBinding element with all its children, so the
                // output holds just that element wrapped in new configuration and runtime
                // elements.
                nav.WriteSubtree(writer);
                writer.WriteEndElement(); // runtime
                writer.WriteEndElement(); // configuration
                writer.Close();
            }
        }

        private static string FindExecutable(int bitness)
        {
            return DotNet.GetLatestFrameworkFilePath(bitness, "ngen.exe");
        }

        public static void Install(string file, int bitness, ProgressMonitor monitor)
        {
            var ngen = FindExecutable(bitness);
            if (ngen != null)
                ExternalProcess.Spawn(ngen, $"install \"{file}\"", monitor);
        }

        public static void Uninstall(string name, int bitness, ProgressMonitor monitor)
        {
            var ngen = FindExecutable(bitness);
            if (ngen != null)
                ExternalProcess.Spawn(ngen, $"uninstall \"{name}\"", monitor);
        }
    }

}
