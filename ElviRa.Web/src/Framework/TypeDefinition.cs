/*
 * Classifies a Type by the simple name of the assembly that defines it, or by the interfaces it
 * implements.
 */
using System;
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Framework
{
    public class TypeDefinition : ITypeDefinition
    {
        public bool IsWithinElviRaWeb(Type type)
        {
            // An exact, case-sensitive comparison, so any other assembly name, including one
            // starting with ElviRa.Web, is outside.
            return type.Assembly.GetName().Name == "ElviRa.Web";
        }

        public bool IsNotWithinElviRaWeb(Type type)
        {
            return ! IsWithinElviRaWeb(type);
        }

        public bool IsElviRaModule(Type type)
        {
            var assembly = type.Assembly;
            // A prefix match, so any assembly whose name starts with ElviRa.Module counts.
            return assembly.GetName().Name.StartsWithOrdinal("ElviRa.Module");
            
        }

        public bool Implements<T>(Type type) where T : class
        {
            // GetInterfaces also returns inherited interfaces. If T is a class rather than an
            // interface, the result is false.
            return type.GetInterfaces().Contains(typeof(T));
        }
    }
}
