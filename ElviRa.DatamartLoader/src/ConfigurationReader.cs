/*
 * Exposes the typed custom-field lists of the application config section "CustomFields" through
 * the ICustomConfiguration properties, each getter calling ConfigurationManager.GetSection again
 * on every access.
 */
using System.Configuration;

namespace ElviRa.Morpheus
{
    public class ConfigurationReader : ICustomConfiguration
    {

        public Configuration.CustomListDimensions CustomListDimensions { get { return CustomFields.CustomListDimensions; } }
        public Configuration.CustomListSlices CustomListSlices { get { return CustomFields.CustomListSlices; } }
        /// <summary>
        /// Same type as CustomListSlices, but read from its own member of the section.
        /// </summary>
        public Configuration.CustomListSlices CustomMultiSelectListSlices { get { return CustomFields.CustomMultiSelectListSlices; } }
        public Configuration.CustomBooleanSlices CustomBooleanSlices { get { return CustomFields.CustomBooleanSlices; } }
        public Configuration.CustomNumericMeasures CustomNumericMeasures { get { return CustomFields.CustomNumericMeasures; } }
        public Configuration.CustomDateSlices CustomDateSlices { get { return CustomFields.CustomDateSlices; } }
        public Configuration.CustomTextValues CustomTextValues { get { return CustomFields.CustomTextValues; } }
        public Configuration.CustomTagValues CustomTagValues { get { return CustomFields.CustomTagValues; } }

        /// <summary>
        /// If the config has no "CustomFields" section, GetSection returns null and every property
        /// above throws NullReferenceException.
        /// </summary>
        Configuration.CustomFields CustomFields { get { return (Configuration.CustomFields)ConfigurationManager.GetSection("CustomFields"); } }

    }
}
