/*
 * Compares the primary workitems matching a set of filters at two moments, a start date and an end
 * date, and reports which were added, removed or changed in between. Each side is fetched as a
 * historical slice; items are matched by their momentless Oid and a pair counts as changed only
 * when its Estimate differs. Added, removed and changed items are wrapped in AssetLife, keyed by
 * Oid in one dictionary, and then enriched with a current-state query that also returns deleted
 * items. The output holds per-item details in "Added", "Removed" and "Changed" plus one statistics
 * dictionary summing counts and estimates for the start, end and each category.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;

namespace ElviRa.Web.Reports
{
    public class ScopeChangeQuery : BaseReportQuery
    {
        public const string Name = "ScopeChange";
        private const string Description = "Describe changes within a scope between two dates.";

        /// <summary>
        /// startDate is declared required, yet Execute still falls back to today if it parses to
        /// null.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>{
			new ReportQueryParameter("startDate",true),
			new ReportQueryParameter("endDate",false),
			new ReportQueryParameter("timebox",false),
			new ReportQueryParameter("team",false),
			new ReportQueryParameter("epic",false),
		    new ReportQueryParameter("assetType", false)
		}
		.Union(ScopeParameterList, x => x.Name).ToList();

        /// <summary>
        /// Equality used when comparing two versions of a workitem: an attribute outside the
        /// compare list always counts as equal, so only the listed attributes can mark a workitem
        /// as changed.
        /// </summary>
        private class AttributeEqualityComparer : IEqualityComparer<IAttribute>
        {
            private readonly AttributeSelection _compareList;

            public AttributeEqualityComparer(AttributeSelection compareList)
            {
                _compareList = compareList;
            }
 
            public bool Equals(IAttribute leftAttr, IAttribute rightAttr)
            {
                // Short-circuits to true for any attribute not in the list; listed ones go through
                // CompareAttributes.
                return !_compareList.Contains(leftAttr.Definition) || CompareAttributes(leftAttr, rightAttr);
            }
 
            public int GetHashCode(IAttribute obj)
            {
                // Every attribute gets the same hash, so equality always depends on Equals.
                return 0;
            }
        }

        private readonly Meta.IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;

        public ScopeChangeQuery(Meta.IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver)
            : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters)
        {
            var parameters = new ReportQueryParameters(inputParameters, ParameterList);

            // Both dates are truncated to midnight, so a start and end on the same day query the
            // same slice.
            var startDate = (parameters.GetDate("startDate")) ?? meta.LocalNow.Date;
            DateTime beginSlice = startDate.Date;

            var endDate = (parameters.GetDate("endDate")) ?? meta.LocalNow.Date;
            DateTime endSlice = endDate.Date;

            // Two separate slice queries with identical filters; only the moment differs.
            QueryResult beginResults = RetrieveWorkitemOidsAtSlice(beginSlice, parameters);
            QueryResult endResults = RetrieveWorkitemOidsAtSlice(endSlice, parameters);

            AssetList beginWorkitems = beginResults.Assets;
            // Keyed by momentless Oid so the same workitem taken at two moments matches.
            // ToDictionary throws if a slice returns one workitem twice.
            Dictionary<Oid, Asset> beginWorkitemsByOid = beginWorkitems.ToDictionary(asset => asset.Oid.Momentless);

            AssetList endWorkitems = endResults.Assets;
            Dictionary<Oid, Asset> endWorkitemsByOid = endWorkitems.ToDictionary(asset => asset.Oid.Momentless);

            // Only Estimate on stories, defects and test sets is compared, so a change to any
            // other attribute is not reported.
            AttributeSelection attributesToCompare = new AttributeSelection("Story.Estimate,Defect.Estimate,TestSet.Estimate", meta);
            AttributeEqualityComparer attributeEqualityComparer = new AttributeEqualityComparer(attributesToCompare);

            var added = new List<AssetLife>();
            var removed = new List<AssetLife>();
            var changed = new List<AssetLife>();
            // Holds every added, removed and changed item by momentless Oid; unchanged items never
            // enter it and get no details.
            var all = new Dictionary<Oid, AssetLife>();

            // First pass over the start slice finds removed items and changed items; an item
            // present at both ends with an equal Estimate is skipped.
            foreach (Asset beginWorkitem in beginWorkitems)
            {
                bool workitemExistsAtEnd = endWorkitemsByOid.ContainsKey(beginWorkitem.Oid.Momentless);
                if (workitemExistsAtEnd)
                {
                    Asset endWorkitem = endWorkitemsByOid[beginWorkitem.Oid.Momentless];
                    if (AssetChanged(beginWorkitem, endWorkitem, attributeEqualityComparer))
                    {
                        AssetLife item = new AssetLife(beginWorkitem, endWorkitem, null);
                        changed.Add(item);
                        all.Add(item.Oid, item);
                    }
                }
                else
                {
                    AssetLife item = new AssetLife(beginWorkitem, null, null);
                    removed.Add(item);
                    all.Add(item.Oid, item);
                }
            }

            // Second pass only looks for additions, because items present at both ends were
            // already classified above.
            foreach (Asset endWorkitem in endWorkitems)
            {
                bool workitemExistsAtBeginning = beginWorkitemsByOid.ContainsKey(endWorkitem.Oid.Momentless);
                if (!workitemExistsAtBeginning)
                {
                    AssetLife item = new AssetLife(null, endWorkitem, null);
                    added.Add(item);
                    all.Add(item.Oid, item);
                }
            }

            // Fetches the current state of every tracked item, then replaces AssetLife.Now so
            // names, teams and owners reflect the present rather than either slice.
            QueryResult details = RetrieveWorkitemDetails(all.Keys);
            foreach (Asset workitem in details.Assets)
            {
                all[workitem.Oid].Now = workitem;
            }

            // All four keys exist even when a category is empty.
            var data = new Dictionary<string, List<object>>
			    {
				    {"Statistics", new List<object>()},
					{"Added", new List<object>()},
					{"Removed", new List<object>()},
					{"Changed", new List<object>()}
			    };

            var statistics = new Dictionary<string, WorkitemStatistics>
                {
		            {"Start", new WorkitemStatistics()},
		            {"End", new WorkitemStatistics()},
		            {"Added", new WorkitemStatistics()},
		            {"Removed", new WorkitemStatistics()},
		            {"Changed", new WorkitemStatistics()}
	            };

            // The statistics dictionary is added before it is filled; it is the same object, so
            // later updates show up in the output.
            data["Statistics"].Add(statistics);

            // Start and End totals count every item in each slice, not just the changed ones.
            statistics["Start"].Name = new DB.DateTime(beginSlice).ToString();
            foreach (Asset begin in beginWorkitems)
            {
                statistics["Start"].Count++;
                statistics["Start"].Estimate += ToDoublePadZeroes(begin.GetAttributeValue("Estimate"));
            }

            statistics["End"].Name = new DB.DateTime(endSlice).ToString(-1);
            foreach (Asset end in endWorkitems)
            {
                statistics["End"].Count++;
                statistics["End"].Estimate += ToDoublePadZeroes(end.GetAttributeValue("Estimate"));
            }

            foreach (AssetLife add in added)
            {
                data["Added"].Add(ExtractWorkitemDetails(all[add.Oid]));
                statistics["Added"].Count++;
                // Additions contribute their end estimate, for example +5 for an item added with
                // estimate 5.
                statistics["Added"].Estimate += ToDoublePadZeroes(all[add.Oid].End.GetAttributeValue("Estimate"));
            }

            foreach (AssetLife remove in removed)
            {
                data["Removed"].Add(ExtractWorkitemDetails(all[remove.Oid]));
                statistics["Removed"].Count++;
                // Removals contribute their start estimate negated: an item removed with estimate
                // 4 adds -4.
                statistics["Removed"].Estimate += -1 * ToDoublePadZeroes(all[remove.Oid].Start.GetAttributeValue("Estimate"));
            }

            foreach (AssetLife change in changed)
            {
                data["Changed"].Add(ExtractWorkitemDetails(all[change.Oid]));
                statistics["Changed"].Count++;
                // Changes contribute end minus start: an estimate going from 3 to 5 adds +2.
                statistics["Changed"].Estimate += GetDifference(ToDoublePadZeroes(all[change.Oid].Start.GetAttributeValue("Estimate")), ToDoublePadZeroes(all[change.Oid].End.GetAttributeValue("Estimate")));
            }

            return data;
        }

        /// <summary>
        /// Flattens an AssetLife into a WorkitemDetails. Name, number, team and owners come from
        /// Now, the current state, while the two estimates come from the slices; a side that does
        /// not exist is NaN.
        /// </summary>
        private static WorkitemDetails ExtractWorkitemDetails(AssetLife life)
        {
            var details = new WorkitemDetails
                {
                    Name = (string)GetValueOrNull(life.Now, "Name"),
                    OidToken = life.Oid.Token,
                    AssetType = life.Oid.AssetType.Token,
                    IsDeleted = Helper.IsDeleted(life.Now),
                    Number = (string)GetValueOrNull(life.Now, "Number"),
                    StartingEstimate = life.Start != null ? ToDouble(life.Start.GetAttributeValue("Estimate")) : double.NaN,
                    EndingEstimate = life.End != null ? ToDouble(life.End.GetAttributeValue("Estimate")) : double.NaN,
                    Owners = new List<MemberDetails>(),
                };
            // GetDifference turns the NaN sides into a signed change: added 5 gives 5, removed 4
            // gives -4, changed 3 to 5 gives 2.
            details.EstimateChange = GetDifference(details.StartingEstimate, details.EndingEstimate);

            object teamOid;
            // Team details are filled only when the attribute was returned and its Oid is not
            // null; otherwise Team stays null.
            if (life.Now.TryGetAttributeValue("Team", out teamOid) && !((Oid)teamOid).IsNull)
            {
                details.Team = new TeamDetails
                    {
                        OidToken = ((Oid)teamOid).Momentless.Token,
                        Name = (string) GetValueOrNull(life.Now, "Team.Name")
                    };
            }

            AssetList owners;
            // Owners come from the Owners subselect in RetrieveWorkitemDetails, so each owner has
            // Name, Nickname and IsInactive.
            if (life.Now.TryGetRelatedAssets("Owners", out owners))
            {
                foreach (Asset owner in owners)
                {
                    var member = new MemberDetails()
                        {
                            OidToken = owner.Oid.Momentless.Token,
                            Name = (String)owner.GetAttributeValue("Name"),
                            Nickname = (String)owner.GetAttributeValue("Nickname"),
                            IsInactive = (bool)owner.GetAttributeValue("IsInactive"),
                        };
                    details.Owners.Add(member);
                }
            }

            return details;
        }

        /// <summary>
        /// Returns null when the attribute was not loaded instead of failing, so missing name or
        /// number values become null.
        /// </summary>
        private static object GetValueOrNull(Asset asset, string attrName)
        {
            object result;
            if (!asset.TryGetAttributeValue(attrName, out result))
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Difference from left to right where NaN means the side is absent: NaN on the left yields
        /// right, NaN on the right yields the negated left.
        /// </summary>
        private static double GetDifference(double left, double right)
        {
            if (double.IsNaN(left))
            {
                return right;
            }
            if (double.IsNaN(right))
            {
                return (-1 * left);
            }
            return (right - left);
        }

        /// <summary>
        /// Runs the filtered workitem query as of one moment. Filters are resolved again on each
        /// call, and both calls read the same parameters, so the two slices differ only by date.
        /// </summary>
        private QueryResult RetrieveWorkitemOidsAtSlice(DateTime slice, ReportQueryParameters parameters)
        {
            OidCollection scope = ResolveScope(scopeResolver, meta, parameters);
            Oid timebox = parameters.GetOid(meta, "timebox");
            Oid team = parameters.GetOid(meta, "team");
            Oid epic = parameters.GetOid(meta, "epic");
            IAssetType assetType = parameters.GetAssetType("assetType");

            IAssetType primaryWorkitemType = meta.GetAssetType("PrimaryWorkitem");
            var query = new Query2(primaryWorkitemType);
            // Binds the tokens used in the filter string below; the epic restriction is applied
            // separately through its descendants.
            query.FilterContext.Add("$scope", scope);
            query.FilterContext.Add("$team", team);
            query.FilterContext.Add("$timebox", timebox);
            query.FilterContext.Add("$assetType", assetType);

            query.Filter2.FromToken("Scope=$scope;AssetState!='Dead';Timebox=$timebox;Team=$team;AssetType=$assetType", primaryWorkitemType);
            // Keeps workitems whose Super is the epic or one of its descendants from
            // GetDescendants.
            AddFilterInclude(query, "PrimaryWorkitem.Super", GetDescendants(services, epic));
            query.Selection.Add(primaryWorkitemType.GetAttributeDefinition("Estimate"));
            query.OrderBy.MajorSort(primaryWorkitemType.GetAttributeDefinition("ID"), Order.Ascending);
            // Setting MomentSlice makes the query return data as it stood at that date rather than
            // now.
            query.MomentSlice = slice;

            return services.Retrieve(query);
        }

	    /// <summary>
	    /// Loads the current state of the given workitems, including deleted ones, so items removed
	    /// by deletion still get a name and number.
	    /// </summary>
	    private QueryResult RetrieveWorkitemDetails(IEnumerable<Oid> keys)
	    {
		    IAssetType workitemType = meta.GetAssetType("PrimaryWorkitem");
		    IAssetType memberType = meta.GetAssetType("Member");

		    var query = new Query2(workitemType) { ConsiderDeleted = true };
		    query.Selection.Add(
			    workitemType.GetAttributeDefinition("Name"),
			    workitemType.GetAttributeDefinition("Number"),
			    workitemType.GetAttributeDefinition("AssetState"),
			    workitemType.GetAttributeDefinition("Estimate"),
			    workitemType.GetAttributeDefinition("Team.Name"),
				workitemType.GetAttributeDefinition("Team")
				);

		    IAttributeDefinition deletedAttr;
		    // The deleted attribute is selected only when the workitem type defines one;
		    // Helper.IsDeleted later reads the result.
		    if (Helper.GetDeletedAttributeDefinition(workitemType, out deletedAttr))
		    {
			    query.Selection.Add(deletedAttr);
		    }

		    // Subselect that loads each workitem's owners with the member fields
		    // ExtractWorkitemDetails reads.
		    IQuery2 subquery = query.SubSelect(workitemType.GetAttributeDefinition("Owners"));
            subquery.Selection.Add(
                memberType.GetAttributeDefinition("Name"),
                memberType.GetAttributeDefinition("Nickname"),
                memberType.GetAttributeDefinition("IsInactive"),
                memberType.GetAttributeDefinition("IsDeleted")
				);

		    query.Filter.Include(workitemType.GetAttributeDefinition("ID"), keys);

		    return services.Retrieve(query);
	    }

        /// <summary>
        /// Compares two attribute values: same reference or both null is equal, one null is not,
        /// and differing definitions' types or multivalue flags are not; multivalue attributes
        /// compare their value lists, single values go to CompareValues.
        /// </summary>
        private static bool CompareAttributes(IAttribute a, IAttribute b)
        {
            if (a == b)
            {
                return true;
            }
            if (a == null || b == null)
            {
                return false;
            }
            if (a.Definition.AttributeType != b.Definition.AttributeType)
            {
                return false;
            }
            if (a.Definition.IsMultivalue != b.Definition.IsMultivalue)
            {
                return false;
            }
            if (a.Definition.IsMultivalue)
            {
                return Compare.Equal(a.Values, b.Values, null);
            }
            return CompareValues(a.Definition.AttributeType, a.Value, b.Value);
        }

        /// <summary>
        /// Compares two single values according to their attribute type, wrapping numbers and text
        /// in the DB value types before comparing; an attribute type not listed throws.
        /// </summary>
        private static bool CompareValues(AttributeType at, object a, object b)
        {
            switch (at)
            {
                case AttributeType.Relation:
                    {
                        var oa = (Oid) a;
                        var ob = (Oid) b;
                        return oa == ob;
                    }
                case AttributeType.AssetType:
                    {
                        var aa = (IAssetType) a;
                        var ab = (IAssetType) b;
                        return aa.Is(ab);
                    }
                case AttributeType.Numeric:
                    {
                        var ra = new DB.Real(a);
                        var rb = new DB.Real(b);
                        return ra == rb;
                    }
                case AttributeType.Text:
                    {
                        var sa = new DB.Str(a);
                        var sb = new DB.Str(b);
                        return sa == sb;
                    }
                case AttributeType.LongInt:
                    {
                        var na = new DB.BigInt(a);
                        var nb = new DB.BigInt(b);
                        return na == nb;
                    }
                case AttributeType.Boolean:
                case AttributeType.Opaque:
                case AttributeType.Date:
                case AttributeType.LongText:
                case AttributeType.Password:
                case AttributeType.Blob:
                case AttributeType.State:
                    {
                        // These types compare by their string forms, with null matching only null.
                        return (a == null ? null : a.ToString()) == (b == null ? null : b.ToString());
                    }
                case AttributeType.Rank:
                    {
                        return false;
                    }
                default:
                    throw new Exception("Unknown AttributeType " + at);
            }
        }

        /// <summary>
        /// True when at least one compared attribute differs under the comparer; with the Estimate
        /// list this means the estimate changed.
        /// </summary>
        private bool AssetChanged(Asset left, Asset right, AttributeEqualityComparer attributeEqualityComparer)
        {
            return !Compare.Equal(left.Attributes, right.Attributes, attributeEqualityComparer);
        }
    }

    /// <summary>
    /// Running totals for one category: number of items and summed or signed estimate.
    /// </summary>
    class WorkitemStatistics
    {
        public string Name;
        public int Count;
        public double Estimate;
    }

    /// <summary>
    /// Per-item report row; StartingEstimate or EndingEstimate is NaN when the item did not exist
    /// at that end.
    /// </summary>
    class WorkitemDetails
    {
        public string Name;
        public string OidToken;
        public string AssetType;
        public bool IsDeleted;
        public string Number;
        public TeamDetails Team;
        public double StartingEstimate;
        public double EndingEstimate;
        public double EstimateChange;
        public List<MemberDetails> Owners;
    }

    class MemberDetails
    {
        public string Name;
        public string Nickname;
        public string OidToken;
        public bool IsInactive;
    }

    class TeamDetails
    {
        public string Name;
        public string OidToken;
    }

    /// <summary>
    /// Pairs a workitem's start and end slices with its current state. Now falls back to End, then
    /// Start, until the current state is set; Oid is always momentless, so the key stays stable
    /// when Now is replaced.
    /// </summary>
    class AssetLife
    {
        public Asset Start;
        public Asset End;
        private Asset _now;

        public AssetLife(Asset start, Asset end, Asset now)
        {
            Start = start;
            End = end;
            _now = now;
        }

        public Asset Now
        {
            get { return _now ?? End ?? Start; }
            set { _now = value; }
        }

        public Oid Oid
        {
            get { return Now.Oid.Momentless; }
        }
    }
}
