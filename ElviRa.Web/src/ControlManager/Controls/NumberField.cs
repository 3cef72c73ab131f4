/*
 * Numeric attribute fields built on the text field builder. The editable path writes "text number"
 * classes and a numeric data type onto the textbox and attaches one range validator whose bounds
 * come from the virtual MinimumValue and MaximumValue properties. Export text and export data both
 * read the attribute as a DB.Real, giving a two-decimal string or a double, while display text
 * comes from AssetFormatter. The subclasses change the bounds and the client data type, force
 * read-only display with the last three characters cut off, or show allocation amounts as currency
 * using two budget attributes that they add to the needed selection.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using ElviRa.Web.Controls;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager.Controls
{
	[FieldTypeName("NumberField")]
	public class NumberField : Text
	{
		public NumberField(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite) : base(scriptSite, localizer, updaterSite) { }

		protected override string TextboxClass
		{
			get { return "text number"; }
		}

		protected override string TextboxDataType
		{
			// Text.CreateTextBox writes this value into the textbox's _v1_dt attribute, so client
			// script reads it to choose how to check the input.
			get { return "Numeric"; }
		}


        /// <summary>
        /// Export text uses two decimals with invariant group separators, so 1234.5 becomes
        /// "1,234.50". A null value becomes an empty string.
        /// </summary>
        public override string GetExportText(ControlInfo info) {
		    var attributeValue = new DB.Real(info.GetAttributeValue());
            var formattedValue = attributeValue.IsNull ? string.Empty 
                : attributeValue.ToDouble().ToString("N2", CultureInfo.InvariantCulture);
            // Encoding happens after formatting, matching the base class, which also encodes its
            // export text.
            return HttpUtility.HtmlEncode(formattedValue);
		}

        public override object GetExportData(ControlInfo info) {
            var attributeValue = new DB.Real(info.GetAttributeValue());
            // Unlike the export text, this keeps the numeric type so spreadsheet export gets a
            // real number, and null stays null rather than becoming an empty string.
            return attributeValue.IsNull ? null : attributeValue.ToDouble();
        }

		public override string GetText(ControlInfo info) {
			return new AssetFormatter().FormatString(info.Asset, info.AttributeDefinition);
		}

		protected override IEnumerable<BaseDomValidator> BuildValidators(string id, IAttributeDefinition attributeDefinition)
		{
			// A NaN bound is passed on as null, so with the default properties the validator gets
			// no limits and acts only on the number format.
			RangeDomValidator validator = new RangeDomValidator(ScriptSite)
				{
					ErrorMessage = Localizer.Resolve("FormatError'InvalidNumber"),
					ControlToValidate = id,
					MinimumValue = double.IsNaN(MinimumValue) ? null : MinimumValue.ToString(),
					MaximumValue = double.IsNaN(MaximumValue) ? null : MaximumValue.ToString()
				};
			yield return validator;
		}

		/// <summary>
		/// NaN here means "no bound"; subclasses override with a real number to turn the limit on.
		/// </summary>
		protected virtual double MinimumValue{
			get { return double.NaN; }
		}

		protected virtual double MaximumValue {
			get { return double.NaN; }
		}
	}

    /// <summary>
    /// This field sets the lower bound to 0, and the data type gives client script the same rule.
    /// </summary>
    [FieldTypeName("PositiveNumberField")]
    public class PositiveNumberField : NumberField {
        public PositiveNumberField(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite) 
            : base(scriptSite, localizer, updaterSite) { }

        protected override double MinimumValue {
            get { return 0; }
        }

        protected override string TextboxDataType {
            get { return "GreaterOrEqualZero"; }
        }
    }

    [FieldTypeName("ReadOnlyNoPrecisionNumberField")]
	public class ReadOnlyNoPrecisionNumberField : NumberField
    {
        public ReadOnlyNoPrecisionNumberField(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite) : base(scriptSite, localizer, updaterSite) { }

        /// <summary>
        /// Because this always returns false, Text.GetRenderableControl always takes the read-only
        /// path, and no textbox, updater or validator is built for this field.
        /// </summary>
        public override bool IsEditable(ControlInfo info) { return false; }

        /// <summary>
        /// This removes the last three characters, which assumes the formatted number ends in a
        /// two-decimal suffix such as ".00". For example, "12.00" becomes "12". Values shorter than
        /// three characters are returned unchanged.
        /// </summary>
        public override string GetText(ControlInfo info)
        {
            var result = base.GetText(info);
            if (result == null || result.Length < 3)
                return result;
            return result.Substring(0, result.Length - 3);
        }
    }

	[FieldTypeName("RangedNumberField")]
	public abstract class RangedNumberField : NumberField
	{
		public RangedNumberField(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite) : base(scriptSite, localizer, updaterSite) {}

		protected override double MinimumValue
		{
			// Here the extreme doubles replace NaN, so the validator always receives both bounds
			// and the data-valid-range JSON always has numbers in it.
			get { return double.MinValue;}
		}
		protected override double MaximumValue
		{
			get { return double.MaxValue; }
		}

		protected override string TextboxDataType { get { return "RangedNumeric"; } }

		/// <summary>
		/// The bounds are also exposed as JSON in a data attribute for client script, for example
		/// {"min":0,"max":10}.
		/// </summary>
		protected override void ModifyTextBox(V1TextBox textBox, ControlInfo info) {
			// Each # in the template is filled from the current bounds, so subclasses that
			// override MinimumValue and MaximumValue change both this attribute and the validator.
			textBox.Attributes.Add("data-valid-range", ElviRa.Web.ScriptSite.FormatScript("{\"min\":#,\"max\":#}", MinimumValue, MaximumValue));
		}
	}

	[FieldTypeName("RangedNumberField")]
	public class EpicRiskNumberField : RangedNumberField
	{
        public EpicRiskNumberField(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite) : base(scriptSite, localizer, updaterSite) {}
		protected override double MinimumValue
		{
			get { return 0; }
		}
		protected override double MaximumValue
		{
			get { return 10; }
		}
	}

	[FieldTypeName("RangedNumberField")]
	public class EpicValueNumberField : RangedNumberField
	{
        public EpicValueNumberField(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite) : base(scriptSite, localizer, updaterSite) {}
		protected override double MinimumValue
		{
			get { return 0; }
		}
		protected override double MaximumValue
		{
			get { return 100; }
		}
	}

    public class AllocationEstimateAmountNumberField : PositiveNumberField
    {
        private readonly Models.Budget.ICurrencyValueRenderer _currencyValueRenderer;

        public AllocationEstimateAmountNumberField(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite,
                                                   Models.Budget.ICurrencyValueRenderer currencyValueRenderer)
            : base(scriptSite, localizer, updaterSite)
        {
            _currencyValueRenderer = currencyValueRenderer;
        }

        public override string GetText(ControlInfo info) {
            var asset = info.Asset;
            // When the amount type attribute is missing, it defaults to Points, so only an
            // explicit Currency value reaches the currency branch.
            var amountType = asset.GetAttributeValueOrDefault<string>(BudgetAmountTypeAttribute, Domain.Enumerations.BudgetAmountType.Points.ToString());
            var currencyType = asset.GetAttributeValueOrDefault<string>(BudgetCurrencyTypeAttribute);
            DB.Real value = new DB.Real(info.GetAttributeValue());
            // A null amount returns an empty string before the currency check, so the renderer is
            // never asked to format a missing value.
            if (value.IsNull) {
                return string.Empty;
            }

            // A currency is shown only when the field is read-only and the amount type is
            // Currency. Editable fields keep the plain number so that it can be parsed back.
            if (amountType == Domain.Enumerations.BudgetAmountType.Currency.ToString() && !info.IsEditable) {
                return _currencyValueRenderer.RenderAsCurrency(value.ToDouble(), currencyType);
            }

            // Points amounts and editable fields use NumberField's AssetFormatter output, so an
            // editable currency amount shows as a plain number.
            return base.GetText(info);
        }

        /// <summary>
        /// The definition is looked up by its token each time the property is read; GetText and
        /// GetNeededAttributes both go through these properties, so they use the same token.
        /// </summary>
        private static IAttributeDefinition BudgetCurrencyTypeAttribute {
            get { return Helper.ToAttributeDefinition("Allocation.Budget.CurrencyType"); }
        }

        private static IAttributeDefinition BudgetAmountTypeAttribute {
            get { return Helper.ToAttributeDefinition("Allocation.Budget.AmountType"); }
        }

        /// <summary>
        /// The budget's amount type and currency type are added, because GetText reads both.
        /// </summary>
        public override AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
            var needed = base.GetNeededAttributes(dietInfo);
            needed.Add(BudgetAmountTypeAttribute);
            needed.Add(BudgetCurrencyTypeAttribute);
            return needed;
        }
    }
}
