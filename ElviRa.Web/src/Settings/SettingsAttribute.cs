/*
 * A class-level attribute that carries one Type value and, because Inherited is true, also applies
 * to derived classes.
 */
using System;

namespace ElviRa.Web.Settings {
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class SettingsAttribute: System.Attribute {
        public readonly Type Type;

        public SettingsAttribute(Type type) {
            Type = type;
        }
    }
}
