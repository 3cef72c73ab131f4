/*
 * Runs the global search: a query is classified as an asset number, a quoted phrase or plain text,
 * then matched against base assets, members, rooms and conversation expressions, and the hits
 * become AssetPick rows sorted by asset type and then newest first. Search returns every hit,
 * while SearchWithLimits caps the picks per asset type yet reports each type's full count and the
 * list of types found. Base assets go through a two-step query in Find that first collects oids to
 * count per type and then loads full rows only for the kept oids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Filters;
using ElviRa.Web.Models;
using static ElviRa.Web.Models.Project;
using ElviRa.Web.Visibility;
using ElviRa.Web.Services;

namespace ElviRa.Web.DomainServices {
	public class SearchService : ISearchService {
        /// <summary>
        /// A fresh array is built on each read, so no caller can alter the list Find uses to build
        /// its Number search properties.
        /// </summary>
        public static string[] MentionableByNumberAssetTypes {
            get {
                return new string[] {
                    "Workitem", "Environment", "Goal", "Issue",
                    "RegressionPlan", "RegressionSuite", "RegressionTest",
                    "Request", "Milestone"
                };
            }
        }

        public SearchService(IMappingBuilder mappingBuilder, IServices services) {
            _mappingBuilder = mappingBuilder;
            _services = services;
        }

        public IList<AssetPick> Search(string searchText) {
            // An asset number or a quoted phrase is searched as typed, and anything else gets a
            // trailing wildcard, so "B-1042" stays as it is and "login" becomes "login*".
            var looksLikeAssetNumber = _assetNumberRegex.IsMatch(searchText);
            var isQuotedPhrase = _quotedPhraseRegex.IsMatch(searchText);

            var searchTextWildcard =  (looksLikeAssetNumber || isQuotedPhrase) ? searchText : searchText + "*";

	        // The asset-number flag doubles as includeInactive, so a search by number also finds
	        // inactive assets; int.MaxValue leaves no per-type cap.
	        var searchResults = Find(searchTextWildcard, looksLikeAssetNumber, int.MaxValue);


			var assetAssetPicks = searchResults.Results.Select(asset => new AssetPick {
				Name = asset.Name,
				Oid = asset.OidToken,
				AssetType = asset.AssetType,
				Number = asset.Number,
                ChangeDateUTC = asset.ChangeDateUTC,
                Description = asset.Description,
                IsClosed = asset.IsClosed,
                ColorName = asset.ColorName,
                AssetState = asset.AssetState,
			}).ToList();

            var memberPicks = FindMembers(searchTextWildcard).Select(asset => new AssetPick {
                Name = asset.Name,
                Oid = asset.OidToken,
                AssetType = asset.AssetType,
                Number = asset.Number,
                ChangeDateUTC = asset.ChangeDateUTC,
                Description = asset.Description,
                IsClosed = asset.IsClosed,
                ColorName = asset.ColorName,
                AssetState = asset.AssetState,
                ImageOid = asset.Avatar
            }).ToList();

            var roomPicks = FindRooms(searchTextWildcard).Select(room => new AssetPick {
                Name = room.Name,
                AssetType = room.AssetType,
                Description = room.Description,
                Oid = room.OidToken,
                ChangeDateUTC = room.ChangeDateUTC,
                ImageOid = room.MascotOid
            }).ToList();

            // Expressions carry no name, so the pick's name is the speaker followed by the change
            // date, and every one of them is typed Conversation.
            var expressionPicks = FindExpressions(searchTextWildcard).Select(expression => new AssetPick {
                AssetType = "Conversation",
                Name =  expression.Speaker + " " + expression.ChangeDateUTC,
                Description = expression.Content,
                Oid = expression.OidToken,
                ChangeDateUTC = expression.ChangeDateUTC
            }).ToList();

			// The order of these merges does not matter, since OrderPicks re-sorts the combined
			// list.
			assetAssetPicks.AddRange(memberPicks);
			assetAssetPicks.AddRange(expressionPicks);
			assetAssetPicks.AddRange(roomPicks);
			return OrderPicks(assetAssetPicks);
        }

		/// <summary>
		/// limitByAssetType caps how many picks of each type are returned, while
		/// TotalAssetCountByType keeps the uncapped count for each type.
		/// </summary>
		public PicksAndTotalCounts SearchWithLimits(string searchText, int limitByAssetType) {
            var looksLikeAssetNumber = _assetNumberRegex.IsMatch(searchText);
            var isQuotedPhrase = _quotedPhraseRegex.IsMatch(searchText);

            var searchTextWildcard =  (looksLikeAssetNumber || isQuotedPhrase) ? searchText : searchText + "*";

            var searchResults = Find(searchTextWildcard, looksLikeAssetNumber, limitByAssetType);

            var assetResults = searchResults.Results;

            var expressionResults = FindExpressions(searchTextWildcard);
            var roomResults = FindRooms(searchTextWildcard);
            var memberResults = FindMembers(searchTextWildcard);

            var assetPicks = assetResults.Select(asset => new AssetPick {
                Name = asset.Name,
                Oid = asset.OidToken,
                AssetType = asset.AssetType,
                Number = asset.Number,
                ChangeDateUTC = asset.ChangeDateUTC,
                Description = asset.Description,
                IsClosed = asset.IsClosed,
                ColorName = asset.ColorName,
                AssetState = asset.AssetState,
            }).ToList();

            var memberPicks = memberResults.Select(asset => new AssetPick {
                Name = asset.Name,
                Oid = asset.OidToken,
                AssetType = asset.AssetType,
                Number = asset.Number,
                ChangeDateUTC = asset.ChangeDateUTC,
                Description = asset.Description,
                IsClosed = asset.IsClosed,
                ColorName = asset.ColorName,
                AssetState = asset.AssetState,
                ImageOid = asset.Avatar
            }).ToList();

            // Copies are taken because member, conversation and room counts and types are added
            // below; writing into searchResults directly would write into the shared empty result
            // that Find returns when nothing matches.
            var assetTypeCounts = new Dictionary<string, int>(searchResults.AssetTypeCounts);
            var assetTypes = new List<string>(searchResults.AssetTypes);

            var roomPicks = roomResults.Select(room => new AssetPick {
                Name = room.Name,
                AssetType = room.AssetType,
                Description = room.Description,
                Oid = room.OidToken,
                ChangeDateUTC = room.ChangeDateUTC,
                ImageOid = room.MascotOid
            }).ToList();

            var expressionPicks = expressionResults.Select(expression => new AssetPick {
                AssetType = "Conversation",
                Name =  expression.Speaker + " " + expression.ChangeDateUTC,
                Description = expression.Content,
                Oid = expression.OidToken,
                ChangeDateUTC = expression.ChangeDateUTC
            }).ToList();

            // Picks are capped but the count is the full list size: with 12 matching members and a
            // limit of 5, five picks are added and Member counts 12.
            assetPicks.AddRange(memberPicks.Take(limitByAssetType));
            // A source with no hits adds neither a count nor a type name.
            if (memberPicks.Count > 0) {
                assetTypeCounts["Member"] = memberPicks.Count;
                assetTypes.Add("Member");
            }
            
            assetPicks.AddRange(expressionPicks.Take(limitByAssetType));
            if (expressionPicks.Count > 0) {
                assetTypeCounts["Conversation"] = expressionPicks.Count;
                assetTypes.Add("Conversation");
            }
            
            if (roomPicks.Count > 0) {
                // Room results are grouped by their own AssetType, so each kind gets its own
                // count, type entry and cap.
                var roomPicksByAssetType = from roomPick in roomPicks group roomPick by roomPick.AssetType;
                foreach (var assetTypeOfPick in roomPicksByAssetType) {
                    assetTypeCounts[assetTypeOfPick.Key] = assetTypeOfPick.Count();
                    assetTypes.Add(assetTypeOfPick.Key);
                    assetPicks.AddRange(assetTypeOfPick.Take(limitByAssetType));
                }
            }

            
			return new PicksAndTotalCounts {
				Picks = OrderPicks(assetPicks),
				TotalAssetCountByType = assetTypeCounts,
                AssetTypes = assetTypes
			};

		}

		/// <summary>
		/// Sorts by asset type using ordinal string comparison, then by change date, newest first,
		/// within each type.
		/// </summary>
		private IList<AssetPick> OrderPicks(List<AssetPick> picks) {
			return picks.OrderOrdinallyBy(pick => pick.AssetType).ThenByDescending(pick => pick.ChangeDateUTC).ToList();
		}

		/// <summary>
		/// Searches expression content with no cap and no inactive filter, newest first.
		/// </summary>
		private IList<ExpressionSearchResult> FindExpressions(string searchText) {
			var result = _mappingBuilder
				.For<ExpressionSearchResult>()
					.Find(new [] {"Content"}, searchText)
					.OrderBy("ChangeDateUTC", Order.Descending)
					.Retrieve();
			return result;
		}

		/// <summary>
		/// Only rooms matched by Scope.ChildrenMeAndDown.Members for the logged-in member are
		/// returned, newest first.
		/// </summary>
		private IList<RoomSearchResult> FindRooms(string searchText) {
			var result = _mappingBuilder
				.For<RoomSearchResult>()
					.Find(new [] {"Name", "Description"}, searchText)
				    .Where("Scope.ChildrenMeAndDown.Members", _services.LoggedIn)
					.OrderBy("ChangeDateUTC", Order.Descending)
					.Retrieve();
			return result;
		}

		/// <summary>
		/// Matches members on name, description, email or nickname, leaving out inactive ones, with
		/// no cap.
		/// </summary>
		private IList<MemberSearchResult> FindMembers(string searchText) {
			var result = _mappingBuilder
				.For<MemberSearchResult>()
					.Find(new [] {"Name", "Description", "Email", "Nickname"}, searchText )
					.Where("IsInactive", false)
					.OrderBy("ChangeDateUTC", Order.Descending)
					.Retrieve();
			return result;
		}
		/// <summary>
		/// Loads base asset hits in two queries: the first returns only oid and type for every
		/// match, which gives the per-type counts, and the second loads full search rows for at
		/// most assetTypeLimit oids of each type.
		/// </summary>
		private SearchService.BaseAssetSearchResults Find(string searchText, bool includeInactive, int assetTypeLimit) {
            var textSearchProperties = new[] { "Name", "Description" }
                .Concat(
                    MentionableByNumberAssetTypes.Select(assetType => assetType + ".Number")
                ).ToArray();

            // Types excluded here are kept out of the counts as well as out of the results.
            IMapping<BaseAssetOid> baseAssetOidMapping = _mappingBuilder
                .For<BaseAssetOid>()
                .OrderBy("ChangeDateUTC", Order.Descending)
                .WhereNot("AssetType", "TestRun")
                .WhereNot("AssetType", "TestSuite")
                .WhereNot("AssetType", "Message")
                .WhereNot("AssetType", "Budget")
                .WhereNot("AssetType", "Roadmap")
                .WhereNot("AssetType", "Topic")
                .WhereNot("AssetType", "Member")
                .WhereNot("AssetType", "OkrSession")
                .WhereNot("AssetType", "Okr")
                .Find(textSearchProperties, searchText);
            if (!includeInactive) {
                baseAssetOidMapping = baseAssetOidMapping.Where("IsInactive", false);
            }
            var rawlist = baseAssetOidMapping.Retrieve();

		    // With no matches the shared empty result is returned and the second query is skipped.
		    if (rawlist.Count() == 0) {
		        return _emptySearchResults;
		    }
		    // The lookup keeps the raw list's newest-first order within each type, so Take keeps
		    // the newest; with 30 Workitems, 4 Issues and a limit of 10, the counts are 30 and 4
		    // and 14 oids go on.
		    var baoidsLookup = rawlist.ToLookup(baoid => baoid.AssetType);
            var assetTypes = baoidsLookup.Select(group => group.Key);
		    var assetTypeCounts = baoidsLookup.ToDictionary(group => group.Key, group => group.Count());
		    var oidsOfInterest = baoidsLookup.SelectMany(group => group.Take(assetTypeLimit));

            // The kept oids are bound to $SearchResults, and the filter token restricts this query
            // to base assets with those IDs.
            IMapping<BaseAssetSearchResult> mapping = _mappingBuilder
                .For<BaseAssetSearchResult>()
                .WithFilterContext(
                    "$SearchResults",
                    oidsOfInterest
                        .Select(baseAsset => Helper.ToOid(baseAsset.OidToken))
						.ToList()
                ).Filter2Token("BaseAsset.ID=$SearchResults");
	       
            // The inactive filter, the type exclusions and the newest-first order are applied
            // again on this second query.
            if (!includeInactive) {
                mapping = mapping.Where("IsInactive", false);
            }
			var results = mapping
				.OrderBy("ChangeDateUTC", Order.Descending)
				.WhereNot("AssetType", "TestRun")
                .WhereNot("AssetType", "TestSuite")
                .WhereNot("AssetType", "Message")
                .WhereNot("AssetType", "Budget")
                .WhereNot("AssetType", "Roadmap")
                .WhereNot("AssetType", "Member")
                .WhereNot("AssetType", "OkrSession")
                .WhereNot("AssetType", "Okr")
				.Retrieve();

			return new SearchService.BaseAssetSearchResults {
			    AssetTypes = assetTypes,
			    AssetTypeCounts = assetTypeCounts,
			    Results = results
			};
		}

		/// <summary>
		/// Carries Find's outcome: the types found, the uncapped count per type and the loaded
		/// rows; the type list and counts default to empty, the rows to null.
		/// </summary>
		public class BaseAssetSearchResults {
			public IEnumerable<string> AssetTypes {
				get {
					return _assetTypes;
				}
				set {
					_assetTypes = value;
				}
			}

			public IDictionary<string, int> AssetTypeCounts {
				get {
					return _assetTypeCounts;
				}
				set {
					_assetTypeCounts = value;
				}
			}

			public IEnumerable<BaseAssetSearchResult> Results {
				get {
					return _results;
				}
				set {
					_results = value;
				}
			}

			private int CountForAssetType(string assetType) {
				return AssetTypeCounts[assetType];
			}
		    private IDictionary<string, int> _assetTypeCounts = new Dictionary<string, int>();
		    private IEnumerable<string> _assetTypes = new List<string>();
		    private IEnumerable<BaseAssetSearchResult> _results;
		}

        /// <summary>
        /// One empty result per service instance, returned whenever Find has no matches;
        /// SearchWithLimits copies its collections before adding to them.
        /// </summary>
        private readonly SearchService.BaseAssetSearchResults _emptySearchResults = new SearchService.BaseAssetSearchResults {
			AssetTypes = Enumerable.Empty<string>(),
			AssetTypeCounts = EmptyDictionary<string, int>.Default,
			Results = Enumerable.Empty<BaseAssetSearchResult>()
        };

		/// <summary>
		/// Anchored only at the start: word characters, a hyphen and digits, so "AB-12" and "AB-12
		/// login page" both count as asset numbers.
		/// </summary>
		private readonly Regex _assetNumberRegex = new Regex(@"^\w+-\d+", RegexOptions.Compiled);
		/// <summary>
		/// Same quoted-phrase test as the mention search: text ending in a double-quoted run, with
		/// doubled quotes as escapes.
		/// </summary>
		private readonly Regex _quotedPhraseRegex = new Regex(@"""(?:[^""]|"""")*""$", RegexOptions.Compiled);
		private readonly IMappingBuilder _mappingBuilder;
	    private readonly IServices _services;
	}
}
