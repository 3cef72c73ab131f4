/*
 * View models for form fields whose value is an AssetLink. The base class reads its token and
 * display text from Value and derives HasValue and IsAccessRestricted from them. Each subclass
 * either overrides the FieldType string or only names a different column-mapping data source in
 * its attribute. Subclasses with an empty body behave exactly like the base apart from that
 * attribute.
 */
using System;
using ElviRa.Web.Persistence.ColumnMapping;
using Newtonsoft.Json;

namespace ElviRa.Web.Models.UI
{
    [ColumnMappingDataSource(typeof(AssetLinkColumnMappingDataSource))]
    public class AssetLinkFieldViewModel : IField
    {
        /// <summary>
        /// Virtual so subclasses can report their own kind; ThemeFieldViewModel,
        /// ScopeFieldViewModel, AssetLinkReadOnlyFieldViewModel and RoomLinkFieldViewModel keep
        /// "AssetLink".
        /// </summary>
        public virtual string FieldType => "AssetLink";

        public string OptionsUrl { get; set; }

        public string HoverUrlTemplate { get; set; }

        public string DetailsUrlTemplate { get; set; }     
        public string Label { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsEditable { get; set; }
        public bool IsRequired { get; set; }
        public bool IsImportant { get; set; }
        public string Token => Value.OidToken;
        public bool IsVisible { get; set; }

        public AssetLink Value { get; set; }

        [JsonProperty]
        public bool IsAccessRestricted => Token == Oid.Null.Token && Text.Length > 0;
        public string Text => Value.Value;
        /// <summary>
        /// Unlike Token and Text, this tolerates a null Value. Blank text or the literal "NULL"
        /// also count as no value, so a Value of "NULL" gives false.
        /// </summary>
        public bool HasValue => Value != null && !string.IsNullOrWhiteSpace(Value.Value) && !Value.Value.Equals("NULL");
    }

    [ColumnMappingDataSource(typeof(SingleValueLookupColumnMappingDataSource))]
    public class SingleValueLookupViewModel : AssetLinkFieldViewModel
    {
        public override string FieldType => "SingleValueLookup";

        public string Title => Value.Value;
        public string AssetType { get; set; }
        public string HoverHref => Value.HoverRef;
        public string Href => Value.Link;
        public string ValidValuesFilter { get; set; }
    }

    [ColumnMappingDataSource(typeof(TextAssetLinkColumnMappingDataSource))]
    public class TextAssetLinkFieldViewModel : AssetLinkFieldViewModel
    {
        public override string FieldType => "ComplexText";
    }

    [ColumnMappingDataSource(typeof(ThemeColumnMappingDataSource))]
    public class ThemeFieldViewModel : AssetLinkFieldViewModel
    {
    }

    [ColumnMappingDataSource(typeof(ScopeColumnMappingDataSource))]
    public class ScopeFieldViewModel : AssetLinkFieldViewModel
    {
    }

    [ColumnMappingDataSource(typeof(AssetLinkReadOnlyColumnMappingDataSource))]
    public class AssetLinkReadOnlyFieldViewModel : AssetLinkFieldViewModel
    {
    }

    [ColumnMappingDataSource(typeof(RoomLinkColumnMappingDataSource))]
    public class RoomLinkFieldViewModel : AssetLinkFieldViewModel
    {
    }
}
