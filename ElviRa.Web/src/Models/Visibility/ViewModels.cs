/*
 * Configuration models for the field-visibility screens. Asset-type configurations hold a list of
 * IFieldConfiguration entries. AttributeConfiguration describes one attribute with its required,
 * display and importance flags, what may be edited, and optional nested list values.
 * ListValueFieldConfiguration presents a single list value through the same interface with fixed
 * edit rules. FieldConfigurationUpdate is a small payload carrying one attribute's new flags.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.Visibility
{
    /// <summary>
    /// Configuration without a backing asset type: always visible, with fields added by name. Token
    /// and IsListType stay null and false, since nothing in the class assigns them.
    /// </summary>
    public class DumbAssetTypeConfiguration : IAssetTypeConfiguration
    {
        private IList<AttributeConfiguration> _fields = new List<AttributeConfiguration>();

        public DumbAssetTypeConfiguration(string name)
        {
            Name = name;
        }

        public IEnumerable<IFieldConfiguration> Fields => _fields;
        public string Name { get; private set; }
        public string Token { get; private set; }

        public void AddAttribute(string name, string description, string type, bool required, bool display, bool importantness, string token)
        {
            _fields.Add(new AttributeConfiguration(name, description, type, required, display, importantness, token));
        }

        public bool IsVisible => true;
        public bool IsListType { get; private set; }
    }

    public class AssetTypeConfiguration : IAssetTypeConfiguration
    {
        private readonly IAssetType _assetType;
        private IList<IFieldConfiguration> _fields = new List<IFieldConfiguration>();

        public AssetTypeConfiguration(IAssetType assetType)
        {
            _assetType = assetType;
        }

        /// <summary>
        /// Keeps the caller's list itself, not a copy, so AddAttribute appends to that same list.
        /// </summary>
        public AssetTypeConfiguration(IAssetType assetType, IList<IFieldConfiguration> fields, bool isListType)
        {
            _assetType = assetType;
            _fields = fields;
            IsListType = isListType;
        }

        public IEnumerable<IFieldConfiguration> Fields => _fields;

        public string Name => _assetType.DisplayName;

        public string Token => _assetType.Token;

        public void AddAttribute(IFieldConfiguration attribute)
        {
            _fields.Add(attribute);
        }

        /// <summary>
        /// Visibility comes from the asset type under the global ambit, not any scope.
        /// </summary>
        public bool IsVisible => _assetType.IsVisible(Ambit.Global);
        public bool IsListType { get; private set; }
        public string FieldTitle { get; protected set; }
    }

    /// <summary>
    /// Adapts a list value to the field shape: Type is always "List", only Display can be edited,
    /// Required and Importantness start false, and it has no nested values.
    /// </summary>
    public class ListValueFieldConfiguration : IFieldConfiguration
    {
        public ListValueFieldConfiguration(ListValueConfiguration listValue)
        {
            Name = listValue.Name;
            Token = listValue.OidToken;
            Description = listValue.Description;
            Display = listValue.IsVisible;
            Type = "List";
        }

        /// <summary>
        /// Returns null rather than an empty sequence; HasListValues reports false to match.
        /// </summary>
        public IEnumerable<ListValueConfiguration> ListValues => null;

        public string Name { get; set; }
        public bool HasListValues => false;
        public string Description { get; set; }
        public bool CanEditDisplay => true;
        public bool CanEditRequiredness => false;
        public string Type { get; set; }
        /// <summary>
        /// Unlike AttributeConfiguration, list value descriptions are flagged as not localized.
        /// </summary>
        public bool LocalizeDescription => false;
        public bool Required { get; set; }
        public bool Display { get; set; }
        public bool Importantness { get; set; }
        public string Token { get; set; }
        public bool CanEditImportantness => false;
    }


    public class AttributeConfiguration : IFieldConfiguration
    {
        /// <summary>
        /// Starts with an empty ListValues, so HasListValues is false, and with all three CanEdit
        /// flags false until set otherwise.
        /// </summary>
        public AttributeConfiguration(string name, string description, string type, bool required, bool display, bool importantness, string token)
        {
            Name = name;
            Description = description;
            Type = type;
            Required = required;
            Display = display;
            Importantness = importantness;
            Token = token;
            ListValues = new List<ListValueConfiguration>();
        }

        /// <summary>
        /// Adds the three edit permissions on top of the base values.
        /// </summary>
        public AttributeConfiguration(string name, string description, string type, bool required, bool display, bool importantness, string token, bool canEditRequiredness, bool canEditDisplay, bool canEditImportantness)
            : this(name, description, type, required, display, importantness, token)
        {
            CanEditRequiredness = canEditRequiredness;
            CanEditDisplay = canEditDisplay;
            CanEditImportantness = canEditImportantness;
        }

        /// <summary>
        /// Fixes Display and Importantness to false and lets only the requiredness edit flag be
        /// set.
        /// </summary>
        public AttributeConfiguration(string name, string description, string type, bool required, string token, bool canEditRequiredness)
            : this(name, description, type, required, false, false, token)
        {
            CanEditRequiredness = canEditRequiredness;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public bool LocalizeDescription => true;
        public bool Required { get; set; }
        public bool Display { get; set; }
        public bool Importantness { get; set; }
        public string Token { get; set; }
        public bool CanEditRequiredness { get; set; }
        public bool CanEditDisplay { get; set; }
        public bool CanEditImportantness { get; set; }

        /// <summary>
        /// Passing null makes HasListValues throw, since Any rejects a null source.
        /// </summary>
        public void SetValues(IEnumerable<ListValueConfiguration> listValues)
        {
            ListValues = listValues;
        }

        public bool HasListValues => ListValues.Any();
        public IEnumerable<ListValueConfiguration> ListValues { get; set; }

        public override string ToString()
        {
            // Name "Owner" with Token "Owner" gives "Name: Owner, Attr token: Owner, ", including
            // the trailing separator.
            return string.Format("Name: {0}, Attr token: {1}, ", Name, Token);
        }
    }

    /// <summary>
    /// Plain update payload; the parameterless constructor leaves both flags false and Token null.
    /// </summary>
    public class FieldConfigurationUpdate
    {
        public FieldConfigurationUpdate() { }

        public FieldConfigurationUpdate(bool required, bool display, string token) : this()
        {
            Required = required;
            Display = display;
            Token = token;
        }

        public bool Required { get; set; }
        public bool Display { get; set; }
        public string Token { get; set; }
    }
}
