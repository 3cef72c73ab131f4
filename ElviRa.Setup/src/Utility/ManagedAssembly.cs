/*
 * Describes DLLs by file path and full assembly name, and scans a folder for the DLLs that are
 * managed assemblies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ElviRa.Setup.Utility
{
    public class ManagedAssembly
    {
        public string FileName { get; private set; }
        public string FullName { get; private set; }
        public ManagedAssembly(string fileName) : this(fileName, DotNet.GetAssemblyFullName(fileName)) { }

        public ManagedAssembly(string fileName, string fullName)
	    {
            FileName = fileName;
            FullName = fullName;
	    }

        /// <summary>
        /// Returns null when reading the name throws BadImageFormatException, as with native DLLs;
        /// any other exception propagates.
        /// </summary>
        public static ManagedAssembly GetManagedAssemblySafe(string fileName)
        {
            try
            {
                return new ManagedAssembly(fileName);
            }
            catch (BadImageFormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Searches only the top level of the folder, and ToList runs the scan immediately rather
        /// than on enumeration.
        /// </summary>
        public static IEnumerable<ManagedAssembly> GetManagedAssemblies(string assembliesFolder)
        {
            return Directory
                .EnumerateFiles(assembliesFolder, "*.dll")
                .Select(GetManagedAssemblySafe)
                .Where(assembly => assembly != null)
                .ToList();
        }
    }
}
