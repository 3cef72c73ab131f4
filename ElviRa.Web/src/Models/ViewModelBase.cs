/*
 * Base for view models over assets that carry an ambit, turning the asset's custom attribute pairs
 * into typed display fields. Custom maps each pair through MakeDisplayField, drops fields the
 * presentation service won't display, and sorts the rest by name with the field order service for
 * the asset's token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.FieldOrder;
using ElviRa.Web.Helpers;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models 
{
    public class ViewModelBase<D> where D : DTO, WithAmbit
    {
        private readonly IPresentationService _presentation;
        private readonly D _dto;
        /// <summary>
        /// Resolved from the service locator on every access rather than stored.
        /// </summary>
        private IFieldOrderService _fieldOrderService => ServiceLocator.Locator.Resolve<IFieldOrderService>();

        public ViewModelBase(D dto, IPresentationService presentation)
        {
            _presentation = presentation;
            _dto = dto;
        }

        public IEnumerable<CustomDisplayField> Custom
        {
            get
            {
                // OfType drops the nulls MakeDisplayField returns for fields that cannot be
                // displayed.
                var collection = _dto.Custom.Select(pair => this.MakeDisplayField(pair.Key, pair.Value)).OfType<CustomDisplayField>();
                return _fieldOrderService.Sort(
                    _dto.GetAssetToken(),
                    collection,
                    field=> field.Name
                );
            }
        }

        private CustomDisplayField MakeDisplayField(string attributeToken, string valueAndDisplay)
        {
            if (!_presentation.CanDisplayCustomField(attributeToken)) return null;

            CustomDisplayField got;
            string value = valueAndDisplay;
            var type = _presentation.AttributeType(attributeToken);
            switch (type)
            {
                case AttributeType.Boolean: got = new CustomBooleanDisplayField(); break;
                case AttributeType.Numeric: got = new CustomNumericDisplayField(); break;
                case AttributeType.Date: got = new CustomDateDisplayField(); break;
                case AttributeType.Text: got = new CustomTextDisplayField(); break;
                case AttributeType.LongText: got = new CustomRichTextDisplayField(); break;
                case AttributeType.Relation:
                    // Relation values arrive as value and display text joined at the first slash;
                    // "Scope:10/Backlog" gives value "Scope:10" and text "Backlog", and a value
                    // with no slash leaves text null.
                    var split = valueAndDisplay.Split(new[] { '/' }, 2);
                    value = split[0];
                    var text = split.Length > 1 ? split[1] : null;
                    got = new CustomDropdownDisplayField { DropdownValues = _presentation.GetDropDownValues(attributeToken, _dto), Text = text };
                    break;
                // Any other attribute type ends enumeration of Custom with this exception.
                default: throw new ArgumentOutOfRangeException("Unsupported custom field type " + type.ToString());
            }

            got.Value = value;
            got.AttributeToken = attributeToken;
            got.Name = _presentation.NameOf(attributeToken);
            got.ColumnHeading = _presentation.ColumnHeadingOf(attributeToken);
            got.IsVisible = _presentation.IsVisible(attributeToken, _dto.Ambit);
            got.IsRequired = _presentation.IsRequired(attributeToken);
            return got;
        }
    }
}
