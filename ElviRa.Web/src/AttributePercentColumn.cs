/*
 * Shows a numerator attribute as a percentage of a denominator attribute. The constructor reads
 * both tokens from the profile keys "Numerator" and "Denominator" and sets the title, token and
 * name to "%" plus the config name. The cell text uses the profile's "Format" with the percentage
 * as argument {0}. The tooltip uses "MessageFormat" with the arguments numerator, denominator,
 * ratio and percentage. For example, 3 over 4 gives a ratio of 0.75 and a percentage of 75.
 */
using ElviRa.Model;
using ElviRa.Profile;
using ElviRa.Web.Controls;

namespace ElviRa.Web
{
    public class AttributePercentColumn : CustomColumnTerm
    {
        protected IAttributeDefinition _topdef;
        protected IAttributeDefinition _botdef;

        public override Justification Justification
        {
            get { return Justification.Center; }
        }

        public AttributePercentColumn(IProfile config)
            : base(config, "AssetTypeKey")
        {
            _topdef = AddDefinitionToSelection(config, "Numerator");
            _botdef = AddDefinitionToSelection(config, "Denominator");
            Title = Token = Name = "%" + Config.Name;
        }

        private IAttributeDefinition AddDefinitionToSelection(IProfile config, string key)
        {
            var token = config[key].Value;
            var definition = Meta.GetAttributeDefinition(token);
            // The check keeps the attribute from being selected twice when both keys name the same
            // token.
            if (!Selection.Contains(definition))
            {
                Selection.Add(definition);
            }
            return definition;
        }

        public override V1ControlRenderer GetCellContents(CellArguments args)
        {
            var percentage = 0.0;
            string messageText = null;
            if (!args.Asset.Oid.IsNull)
            {
                DB.Real topnum = new DB.Real(args.Asset.GetAttribute(_topdef).Value);
                DB.Real botnum = new DB.Real(args.Asset.GetAttribute(_botdef).Value);
                // A null oid, a null value or a zero denominator leaves the percentage at 0 and
                // produces no tooltip.
                if (!topnum.IsNull && !botnum.IsNull && (botnum.ToDouble() != 0.0))
                {
                    var ratio = topnum.ToDouble() / botnum.ToDouble();
                    percentage = ratio * 100;
                    messageText = string.Format(Config["MessageFormat"].Value, topnum.ToDouble(), botnum.ToDouble(), ratio, percentage);
                }
            }
            var text = string.Format(Config["Format"].Value, percentage);
            var label = new V1Span { text, new V1Container() };
            if (messageText != null)
            {
                label.Attributes.Add("title", messageText); 
            }
            return label;
        }

        public override bool IsFilterable
        {
            get { return false; }
        }
    }
}
