/*
 * Shows how much of a target estimate is left after the total estimate, as target minus total. The
 * attribute tokens come from the profile entries "TotalEstimate/AttributeDefinition" and
 * "TargetEstimate/AttributeDefinition". The cell text uses the profile's "Format". A negative
 * result swaps the "Class" CSS class for "OverallocatedClass".
 */
using ElviRa.Profile;
using ElviRa.Web.Controls;

namespace ElviRa.Web
{
    public class AvailableEstimateColumn : CustomColumnTerm
    {
        protected IAttributeDefinition _totaldef;
        protected IAttributeDefinition _targetdef;

        public AvailableEstimateColumn(IProfile config)
            : base(config)
        {
            _totaldef = AddDefinitionToSelection(config, "TotalEstimate");
            _targetdef = AddDefinitionToSelection(config, "TargetEstimate");
            Title = Token = Name = "%" + Config.Name;
        }

        private IAttributeDefinition AddDefinitionToSelection(IProfile config, string key)
        {
            var token = config[key + "/AttributeDefinition"].Value;
            var definition = Meta.GetAttributeDefinition(token);
            if (!Selection.Contains(definition))
			{
                 Selection.Add(definition);
            }

            return definition;
        }

        public override V1ControlRenderer GetCellContents(CellArguments args)
        {
            var over = false;
            var totalEstimate = args.Asset.GetAttribute(_totaldef).Value;
            var targetEstimate = args.Asset.GetAttribute(_targetdef).Value;
            string text; string cls;
            // Without a target the cell shows the localized N/A label and keeps the normal class.
            if (targetEstimate != DB.Null)
            {
                // A missing total counts as 0. A target of 10 with a total of 12 gives -2, which
                // marks the cell as overallocated.
                var available = totalEstimate == DB.Null ? 0 : (double)totalEstimate;
                var difference = (double)targetEstimate - available;
                text = string.Format(Config["Format"].Value, difference);
                over = difference < 0;
            }
            else
            {
                text = Global.Loc.Resolve("Label'N/A");
            }
            cls = Config[(over) ? "OverallocatedClass" : "Class"].Value;
            return new V1Span(cls) { text, new V1Container() }; 
        }
    }
}
