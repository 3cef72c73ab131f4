/*
 * Turns the assets returned by a user profile's stored query into either per-type counts or
 * printable cards. For counts, the profile query runs as stored and only assets of visible types
 * are tallied. For cards, the column names are resolved and reduced to globally visible columns.
 * The retriever adds those columns' attributes and query changes to every level of the subquery
 * chain, runs the query and keeps assets of the requested types. The adapter then turns each asset
 * into one card. Each call builds its own query and adapter, so no state is shared between calls.
 */
using System;
using _PrintCard = ElviRa.Web.DomainServices.PrintCard.PrintCard;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Visibility;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.Settings;

namespace ElviRa.Web.DomainServices.PrintCard
{
    public class PrintCardGetService : IPrintCardGetService
    {
        private readonly IColumnManager _columnManager;
        private readonly PrintCardAssetRetriever _retriever;

        public class PrintCardAssetRetriever
        {
            private readonly IControlManager _controlManager;
            private readonly IDataRetriever _dataRetriever;
            private readonly UserProfile _userProfile;

            public PrintCardAssetRetriever(UserProfile userProfile, IControlManager controlManager, IDataRetriever dataRetriever)
            {
                _controlManager = controlManager;
                _dataRetriever = dataRetriever;
                _userProfile = userProfile;
            }

            /// <summary>
            /// Runs the stored query unchanged and keeps only flattened result assets whose type is
            /// visible; no column attributes or type filter are added.
            /// </summary>
            public IList<Asset> Retrieve(string profilePath)
            {
                var query = GetQuery(profilePath);
                var queryResult = _dataRetriever.Retrieve(query);
                return queryResult.Assets.Flatten().Where(a => a.AssetType.IsVisible()).ToList();
            }

            public IList<Asset> Retrieve(string profilePath, IEnumerable<IColumnManagerColumn> cols, IEnumerable<string> assetTypes)
            {
                var types = assetTypes.Select(token => token.ToAssetType()).ToList();
                var query = GetQuery(profilePath);
                // Each column is paired with every requested type, one term per pair, and null or
                // globally hidden terms are dropped; 2 columns and 3 types give at most 6 terms.
                var relevantColumnTerms = cols.SelectMany(column => types, (column, type) => column[type]).Where(term => term != null && term.IsVisible(Ambit.Global)).ToList();
                var selection = BuildSelection(types, relevantColumnTerms);
                // Both steps change the query object itself, so they must come before the Retrieve
                // call below.
                AddSelectionsToQuery(query, selection);
                ModifyQuery(query, relevantColumnTerms);

                var queryResult = _dataRetriever.Retrieve(query);
                return queryResult.Assets.Flatten().Where(x => types.Contains(x.AssetType)).ToList();
            }

            private IQuery2 GetQuery(string profilePath)
            {
                // The profile node at profilePath needs a Query entry readable as IQuerySettings;
                // a fresh query is built from it on every call.
                var contextProfileQuerySettings = _userProfile[profilePath]["Query"].As<IQuerySettings>();
                return QuerySettingsBuilder.BuildQuery(contextProfileQuerySettings, null);
            }

            private AttributeSelection BuildSelection(IEnumerable<IAssetType> assetTypes, IEnumerable<ColumnTerm> terms)
            {
                // Each term contributes the attributes its cell needs plus its own selection, and
                // each type's ScopeRelation is added on top.
                var returnValue = new AttributeSelection(terms.SelectMany(term => term.GetNeededAttributes(_controlManager).Concat(term.Selection)));
                returnValue.Add(assetTypes.Select(type => type.ScopeRelation));
                return returnValue;
            }

            private void AddSelectionsToQuery(IQuery2 query, AttributeSelection selection)
            {
                // Walks from the top query down each SubQuery until null, so every level selects
                // the same attributes.
                for (var currentQuery = query; currentQuery != null; currentQuery = currentQuery.SubQuery)
                {
                    currentQuery.Selection.Add(selection);
                }
            }

            private void ModifyQuery(IQuery2 query, List<ColumnTerm> columnTerms)
            {
                // Every term is applied to every level; 2 levels and 3 terms make 6 ModifyQuery
                // calls.
                for(var currentQuery = query;currentQuery != null;currentQuery = currentQuery.SubQuery)
                {
                    foreach (var term in columnTerms)
                    {
                        term.ModifyQuery(currentQuery);
                    }
                }
            }
        }

        public PrintCardGetService(IColumnManager columnManager, PrintCardAssetRetriever retriever)
        {
            _columnManager = columnManager;
            _retriever = retriever;
        }


        public AssetSummary QueryForSummary(string profilePath)
        {
            var assets = _retriever.Retrieve(profilePath);
            return Summarize(assets);
        }

        private AssetSummary Summarize(IList<Asset> assets)
        {
            // Example: assets Story, Story, Defect give TotalCount 3 with entries 2 and 1 keyed by
            // each type's Token; an empty list gives 0 and no entries.
            var types = assets.Select(asset => asset.AssetType).Distinct().ToList();
            var returnCounts = new AssetSummary {TotalCount = assets.Count};
            types.ForEach(type => returnCounts.PerAssetSummary.Add(type.Token, assets.Count(asset => asset.AssetType == type)));
            return returnCounts;
        }

        public IList<_PrintCard> QueryForCertainColumns(string profilePath, IEnumerable<string> columns, IEnumerable<string> assetTypes, int cardsPerPage, int cardsPerRow)
        {
            // The same filtered column list drives both the query and each card's cells, so cells
            // line up with the requested columns in order.
            var cols = columns.Select(name => _columnManager.GetColumn(name)).Where(column => column.IsVisible(Ambit.Global)).ToList();
            var assets = _retriever.Retrieve(profilePath, cols, assetTypes);
            var adapter = new PrintCardAdapter(cardsPerPage, cardsPerRow);
            return adapter.Adapt(assets, cols);
        }

        private class PrintCardAdapter
        {
            private readonly int _cardsPerPage;
            private readonly int _cardsPerRow;

            public PrintCardAdapter(int cardsPerPage, int cardsPerRow)
            {
                _cardsPerPage = cardsPerPage;
                _cardsPerRow = cardsPerRow;
            }

            public IList<_PrintCard> Adapt(IList<Asset> assets, IEnumerable<IColumnManagerColumn> cols)
            {
                var returnValue = new List<_PrintCard>();
                // Counting starts at 1 so the Nth card carries the break; with 6 per page and 3
                // per row, card 3 breaks a row and card 6 breaks both. A zero size for either
                // throws, since integer modulo by zero does.
                var count = 1;
                assets.ForEach(asset => {
                    returnValue.Add(new _PrintCard
                        {
                            AssetType = asset.AssetType.ToString(),
                            AssignedAttributes = new List<IRenderable>(cols.Select(MakeSelector(asset))),
                            PageBreak = count % _cardsPerPage == 0,
                            RowBreak = count % _cardsPerRow == 0,
                            Oid = asset.Oid.Token
                        });
                    count++;});

                // The last card is flagged only when there is one, so an empty query result
                // returns no cards.
                if (returnValue.Count > 0) returnValue.Last().LastCard = true;
                return returnValue;
            }

            /// <summary>
            /// Builds the asset's ambit and cell arguments once and returns a per-column function;
            /// a missing or hidden cell becomes an empty V1Container, so every card keeps one entry
            /// per column.
            /// </summary>
            private Func<IColumnManagerColumn, V1ControlRenderer> MakeSelector(Asset asset)
            {
                var type = asset.AssetType;
                var ambit = new AssetAmbit(asset);
                var args = new CellArguments(asset);
                return column => {
                                   var cell = column[type];
                                   return cell == null || !cell.IsVisible(ambit) ? new V1Container() : cell.GetCellContents(args);
                };
            }
        }
    }
}
