/*
 * Gathers the choice lists for release forecasting configuration in one scope: workitem priorities
 * selected in that scope's schemes, visible primary workitem types, and themes in the scope tree.
 * Each list begins with a localized leading entry, and all three go into one model.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Models.Reports;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.ModelBuilders.Reports {
    public class ReleaseForecastingConfigurationModelBuilder : IBuildAViewModel<string, ReleaseForecastingConfigurationModel> {
        private readonly IAssetType _workitemPriorityAssetType;
        private readonly IDataRetriever _dataRetriever;
        private readonly ILocalizer _loc;

        public ReleaseForecastingConfigurationModelBuilder(IAssetType workitemPriorityAssetType, IDataRetriever dataRetriever, ILocalizer loc) {
            _workitemPriorityAssetType = workitemPriorityAssetType;
            _dataRetriever = dataRetriever;
            _loc = loc;
        }

        public ReleaseForecastingConfigurationModel Build(string scopeContext) {
            var scopeOid = scopeContext.ToOid();
            
            // Selects only ID and Name, for priorities whose SelectedInSchemes.Scopes include the
            // scope oid.
            var query = new Query2(_workitemPriorityAssetType);
            IAttributeDefinition idAttribute = _workitemPriorityAssetType.GetAttributeDefinition("ID");
            query.Selection.Add(idAttribute);
            IAttributeDefinition nameAttribute = _workitemPriorityAssetType.GetAttributeDefinition("Name");
            query.Selection.Add(nameAttribute);
            query.Filter.Include(_workitemPriorityAssetType.GetAttributeDefinition("SelectedInSchemes.Scopes"),scopeOid);
            QueryResult result = _dataRetriever.Retrieve(query);
            
            // A localized "None" entry whose Id is Oid.Null as a string comes first, so no
            // priority can be chosen ahead of the retrieved ones.
            var priorities = new List<object> { new{Id = Oid.Null.ToString(),Name = _loc.Resolve("None")}};
            foreach (Asset asset in result.Assets) {
                priorities.Add(new { Id = asset.GetAttributeValue(idAttribute).ToString(),Name=asset.GetAttributeValue(nameAttribute).ToString()});
            }
            
            // Keeps only visible concrete PrimaryWorkitem types, names them by localized display
            // name and sorts by that name; the "All" entry with an empty token is then inserted at
            // index 0, ahead of the sorted types.
            var types = Helper.ToAssetType("PrimaryWorkitem").ConcreteAssetTypes.Where(type => type.IsVisible()).Select(type => new {Token=type.Token, Name = _loc.Resolve(type.DisplayName)}).OrderAlphabeticallyBy(item => item.Name).ToList();
            types.Insert(0,new { Token = string.Empty, Name = _loc.Resolve("V1Reports'All")});
            
            IAssetType themeAssetType = Helper.ToAssetType("Theme");
            query = new Query2(themeAssetType);
            IAttributeDefinition idDefinition = themeAssetType.GetAttributeDefinition("ID");
            IAttributeDefinition nameDefinition = themeAssetType.GetAttributeDefinition("Name");
            IAttributeDefinition parentDefinition = themeAssetType.GetAttributeDefinition("Parent");
            query.Selection.Add(idDefinition);
            query.Selection.Add(nameDefinition);
            query.Selection.Add(parentDefinition);
            // Matches themes whose Scope lies in the tree rooted at $Scope, and the filter context
            // binds $Scope to the requested oid.
            query.Filter2.FromToken("+Scope.ChildrenMeAndDown[ID=$Scope]", themeAssetType);
            query.FilterContext.Add("$Scope",scopeOid);
            result = _dataRetriever.Retrieve(query);
            var themes = new List<object> { new { Id = string.Empty, Name = _loc.Resolve("V1Reports'All")}};
            foreach (Asset asset in result.Assets) {
                // Parent is converted with a null-conditional, so a theme without a parent gets a
                // null Parent, while ID and Name are converted directly.
                themes.Add(new { Id = asset.GetAttributeValue(idDefinition).ToString(), Name = asset.GetAttributeValue(nameDefinition).ToString(),Parent = asset.GetAttributeValue(parentDefinition)?.ToString()});
            }
            
            return new ReleaseForecastingConfigurationModel{Priorities=priorities,WorkitemTypes = types,Themes=themes};
        }
    }
}
