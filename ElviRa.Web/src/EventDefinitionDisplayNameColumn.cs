/*
 * Shows a subscription's event definition by its localized display name. The constructor selects
 * Subscription.EventDefinition and takes the title from the profile. Each cell looks up the stored
 * token in the meta model and resolves its display name.
 */
using ElviRa.Web.Controls;

namespace ElviRa.Web
{
	public class EventDefinitionDisplayNameColumn : CustomColumnTerm
	{
		private readonly IAttributeDefinition _subScriptionEventDefinition;
		
		public EventDefinitionDisplayNameColumn(Profile.IProfile config) : base(config)
		{
			_subScriptionEventDefinition = Global.MetaModel.GetAttributeDefinition("Subscription.EventDefinition");
			AssetTypes = new AssetTypeSelection(_subScriptionEventDefinition.AssetType);
			Selection.Add(_subScriptionEventDefinition);
			Title = config["Title"].Value;
		}

		public override V1ControlRenderer GetCellContents(CellArguments args)
		{
			var eventDefinitionToken = (string)args.Asset.GetAttribute(_subScriptionEventDefinition).Value;
			var eventDefinition = Global.MetaModel.GetEventDefinition(eventDefinitionToken);
			return new V1Div{Global.Loc.Resolve(eventDefinition.DisplayName)};
		}
	}
}
