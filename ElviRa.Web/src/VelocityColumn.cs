/*
 * Shows a rate made of a value attribute and a period attribute as text. In edit mode it renders
 * each attribute's own editor, side by side with a delimiter between them. Callers pass the two
 * attribute definitions and two localization keys. GetRawText formats the value, builds the
 * unit-and-delimiter text from the keys and appends the localized period. The token, data type,
 * attribute and per-cell editability all come from the value attribute.
 */
using ElviRa;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Util;

namespace ElviRa.Web
{
    using Controls;

    public class VelocityColumn : CustomColumnTerm
    {
        private readonly AssetFormatter _assetFormatter = new AssetFormatter();
        private readonly ILocalizer _localizer;
        private readonly string _unitOfMeasureLocKey;
        private readonly string _rateDelimiterLocKey;

        public IAttributeDefinition ValueAttribute { get; }

        public IAttributeDefinition PeriodAttribute { get; }

        /// <summary>
        /// The period used when the asset has none: one iteration.
        /// </summary>
        private Duration MinimumValue { get { return new Duration(1, Duration.Unit.Iterations); } }

        public VelocityColumn(IProfile config, IAttributeDefinition valueAttrDef, IAttributeDefinition periodAttrDef, string unitOfMeasureLocKey, string rateDelimiterLocKey) : base(config, "AssetTypeKey") {
            _localizer = Locator.Resolve<ILocalizer>();
            Token = Name = "%" + Config.Name;
            Title = Token;
            ValueAttribute = valueAttrDef;
            PeriodAttribute = periodAttrDef;
            _unitOfMeasureLocKey = unitOfMeasureLocKey;
            _rateDelimiterLocKey = rateDelimiterLocKey;
        }

        /// <summary>
        /// Merges the two attributes themselves with whatever the control manager needs to render
        /// each of them.
        /// </summary>
        public override AttributeSelection GetNeededAttributes(IControlManager controlManager) {
            return AttributeSelection.Merge(
                new[] { ValueAttribute, PeriodAttribute },
                controlManager.GetNeededAttributes(ValueAttribute),
                controlManager.GetNeededAttributes(PeriodAttribute)
            );
        }

        public override string GetRawText(CellArguments args) {
            var value = _assetFormatter.FormatString(args.Asset, ValueAttribute);
            // An empty value renders nothing at all, even when a period is set.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            var period = args.Asset.GetAttributeValue(PeriodAttribute);
            // Example: value "8", unit text "U", delimiter "D" and no period give "8 U D "
            // followed by the localized one-iteration duration.
            Duration duration = (period == DB.Null) ? MinimumValue : (Duration) period;
            return value + " " + GetRateDelimiter() + " " + duration.ToLocalizedString(_localizer); 
        }

        private string GetRateDelimiter() {
            string value = _localizer.Resolve(_unitOfMeasureLocKey);
            string delimiter = _localizer.Resolve(_rateDelimiterLocKey);
            // The space after the unit is added only when the unit text is non-empty, so an empty
            // unit yields just the delimiter.
            return string.Format("{0}{1}{2}", value, string.IsNullOrEmpty(value) ? string.Empty : " ", delimiter);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            IControlManager control = Locator.Resolve<IControlManager>();

            V1ControlRenderer cell;
            var renderMode = CalculateRenderModeFor(args.ControlMode);
            // When the computed render mode does not allow editing this asset, the cell is the
            // same text as GetRawText, wrapped in a div.
            if (!FieldIsEditable(renderMode, args.Asset)) {
                cell = new V1Div {GetRawText(args)};
            }
            else {
                V1ControlRenderer valueControl = control.GetRenderableControl(ValueAttribute, args.Asset, renderMode, args.PendingUpdates, args.List);
                V1ControlRenderer periodControl = control.GetRenderableControl(PeriodAttribute, args.Asset, renderMode, args.PendingUpdates, args.List);
                V1Span separator = new V1Span("FieldSeparatorText") {
                    string.Format(" {0} ", GetRateDelimiter())
                };

                cell = new V1Div {valueControl, separator, periodControl};
                // Called only after an editable cell has been built.
                OnRenderedEditableCell(args);
            }

            return cell;
        }
        public override IAttribute GetAttribute(CellArguments args, Asset a) {
           // The cell's attribute, token, data type and per-cell editability all come from the
           // value attribute alone.
           return a.GetAttribute(ValueAttribute);
        }

        public override string GetDataType(CellArguments args) {
            return ValueAttribute.AttributeType.ToString();
        }

        public override string GetToken(CellArguments args) {
            return ValueAttribute.Token;
        }

        public override bool GetIsEditable(CellArguments args) {
            return !ValueAttribute.IsReadOnly;
        }

        public override string GetStringValue(CellArguments args) {
            return GetRawText(args);
        }

        public override object GetExportValue(CellArguments args) {
            return GetRawText(args);
        }

        /// <summary>
        /// Always true at column level; GetIsEditable gives the per-cell answer from the value
        /// attribute's read-only flag.
        /// </summary>
        public override bool IsEditable { get { return true; } }
    }
}
