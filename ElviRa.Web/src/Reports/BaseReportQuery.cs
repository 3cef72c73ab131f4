/*
 * Shared base for report queries. It holds the report's name, description and parameter list so
 * GetDescription can return them, and gives subclasses static helpers. The helpers read numbers
 * from database values, add include and exclude filters to an IQuery2, turn request parameters
 * into a scope oid collection and fetch epic or theme descendants. A subclass passes its metadata
 * to the constructor and implements Execute. Inside Execute it usually builds a
 * ReportQueryParameters, calls ResolveScope, and then adds filters through AddFilterInclude.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;

namespace ElviRa.Web.Reports
{
    public abstract class BaseReportQuery : IReportQuery
    {
        /// <summary>
        /// Used as both the reason phrase and the body of the 400 response that ResolveScope throws
        /// when no scope source is present.
        /// </summary>
        private const string NoScopeProvided = "Scope information must be provided either by the 'project' parameter or the 'scope' parameter!";

        public abstract Dictionary<string, List<Object>> Execute(IDictionary<string, string> inputParameters);

        private string Name { get; set; }
        private string Description { get; set; }
        private List<ReportQueryParameter> Parameters { get; set; }

        /// <summary>
        /// Set standard report metadata that applies to all types of reports.
        /// </summary>
        protected BaseReportQuery(string name, string description, List<ReportQueryParameter> parameters)
        {
            Name = name;
            Description = description;
            Parameters = parameters;
        }

        /// <summary>
        /// Each value is wrapped in a list so name, description and parameters share one dictionary
        /// shape; the parameter objects are copied into a new object list.
        /// </summary>
        public Dictionary<string, List<object>> GetDescription()
        {
            var returnDict = new Dictionary<string, List<object>>();

            returnDict["Name"] = new List<object> { Name };
            returnDict["Description"] = new List<object> { Description };
            returnDict["Parameters"] = Parameters.ToList<object>();

            return returnDict;
        }

        /// <summary>
        /// Parameters every scoped report must accept. ResolveScope reads them through
        /// ReportQueryParameters, which throws ParameterNotConfiguredException for any name missing
        /// from the report's own configuration, so subclasses merge this list into theirs. The
        /// three defaults of "false" are used when the request omits those flags.
        /// </summary>
        protected static readonly List<ReportQueryParameter> ScopeParameterList = new List<ReportQueryParameter>
                                                                                          {
                                                                                              new ReportQueryParameter("project"),
                                                                                              new ReportQueryParameter("program"),
                                                                                              new ReportQueryParameter("schedule"),
                                                                                              new ReportQueryParameter("showClosedProjects", "false"),
                                                                                              new ReportQueryParameter("isSingleLevel", "false"),
                                                                                              new ReportQueryParameter("scope"),
                                                                                              new ReportQueryParameter("primaryScope"),
                                                                                              new ReportQueryParameter("showAllProjects", "false"),
                                                                                              new ReportQueryParameter("teamroom"),
                                                                                              new ReportQueryParameter("RoomContext")
                                                                                          };

        protected static readonly ICollection ZeroAndNull = new object[] { 0, DB.Null };

        /// <summary>
        /// A null database value becomes NaN, so callers can tell missing data apart from a real
        /// zero.
        /// </summary>
        protected static double ToDouble(object value)
        {
            var real = new DB.Real(value);

            return !real.IsNull ? real.ToDouble() : double.NaN;
        }

        protected static double ToDoublePadZeroes(object value)
        {
            var real = new DB.Real(value);

            return !real.IsNull ? real.ToDouble() : 0;
        }

        // ReSharper disable InconsistentNaming
        private static bool Unwrap(List<Oid> coll, out Oid value)
        {
            value = Oid.Null;

            if (coll == null) return false;
            if (coll.IsEmpty()) return true;
            if (coll.Count == 1)
            {
                value = coll[0];
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null list adds no filter. A list of one oid, or an empty list, goes through the
        /// single-oid overload, so [A] filters on A and [] filters on Oid.Null. Longer lists such
        /// as [A, B] go into one Include over all of them.
        /// </summary>
        protected static void AddFilterInclude(IQuery2 query, string filter, List<Oid> oids)
        {
            if (oids == null) return;

            Oid oid;
            if (Unwrap(oids, out oid))
            {
                AddFilterInclude(query, filter, oid);
                return;
            }

            query.Filter.Include(Helper.ToAttributeDefinition(filter), oids);
        }

        /// <summary>
        /// A null reference adds nothing, but an Oid.Null value is a real filter. On a multi-value
        /// attribute it becomes NotExists, which matches assets with no related value at all. On a
        /// single-value attribute it is included like any other oid.
        /// </summary>
        protected static void AddFilterInclude(IQuery2 query, string filterToken, Oid oid)
        {
            if (oid == null) return;

            var attr = Helper.ToAttributeDefinition(filterToken);
            if (oid.IsNull && attr.IsMultivalue)
            {
                query.Filter.NotExists(attr);
            }
            else
            {
                query.Filter.Include(attr, oid);
            }
        }

        protected static void AddFilterInclude(IQuery2 query, string filter, IAssetType assetType)
        {
            if (assetType == null) return;

            query.Filter.Include(Helper.ToAttributeDefinition(filter), assetType);
        }

        protected static void AddFilterExclude(IQuery2 query, string filter, Oid oid)
        {
            if (oid == null) return;

            query.Filter.Exclude(Helper.ToAttributeDefinition(filter), oid);
        }
        // ReSharper restore InconsistentNaming

        protected static OidCollection ResolveScope(IScopeContextResolver scopeContextResolver, IMetaModel meta, ReportQueryParameters parameters)
        {
            var primaryScope = parameters.GetOid(meta, "project");
            var program = parameters.GetOid(meta, "program");
            var teamRoom = parameters.GetOid(meta, "teamroom") ?? parameters.GetOid(meta, "RoomContext");
            var scope = parameters.GetOidCollection(meta, "scope");
            var showAllProjects = parameters.GetBool("showAllProjects") ?? false;

            if (showAllProjects)
            {
                return ResolveScope(scopeContextResolver, Oid.Null, Oid.Null, Oid.Null, Oid.Null, true, false);
            }

            // If the scope param was provided, that overrides anything else
            if (scope != null && !scope.IsEmpty())
            {
                return scope;
            }

            // A primary scope, program or teamroom oid must be provided
            if (primaryScope != null || program != null || teamRoom != null)
            {
                // showClosedProjects normally defaults to false. When a team room is given and the
                // request leaves the flag out, the overridden default "true" takes the place of
                // the configured "false". A value sent explicitly is still used as sent.
                var showClosedProjects = parameters.GetBool("showClosedProjects") ?? false;

                if (teamRoom != null)
                {
                    showClosedProjects = parameters.GetBool("showClosedProjects", "true") ?? true;
                }

                return ResolveScope(scopeContextResolver,
                                    primaryScope,
                                    program,
                                    parameters.GetOid(meta, "schedule"),
                                    teamRoom,
                                    showClosedProjects,
                                    parameters.GetBool("isSingleLevel") ?? false);
            }

            var msg = new HttpResponseMessage(HttpStatusCode.BadRequest)
            {
                ReasonPhrase = NoScopeProvided,
                Content = new StringContent(NoScopeProvided)
            };
            throw new HttpResponseException(msg);
        }

        /// <summary>
        /// Null oids are replaced with Oid.Null before the resolver is called, so callers can pass
        /// unresolved parameters straight through. The resolver's assets are then returned as an
        /// OidCollection.
        /// </summary>
        protected static OidCollection ResolveScope(IScopeContextResolver scopeContextResolver, Oid primaryScope, Oid program, Oid selectedSchedule, Oid teamRoom, bool showClosedProjects, bool isSingleLevel)
        {
            var result = scopeContextResolver.QueryScopeContextAssets(primaryScope ?? Oid.Null, program ?? Oid.Null, selectedSchedule ?? Oid.Null, teamRoom ?? Oid.Null, showClosedProjects, isSingleLevel);

            return result.AsOidCollection();
        }

        /// <summary>
        /// Returns null for a null oid and for any asset type outside Epic, Theme, StrategicTheme
        /// and EpicCategory. An Oid.Null is returned alone in a one-element collection, so callers
        /// still get something to filter on.
        /// </summary>
        protected static OidCollection GetDescendants(IDataRetriever services, Oid oid)
        {
            if (oid == null)
            {
                return null;
            }

            if (oid.IsNull)
            {
                return new OidCollection { oid };
            }

            var query = new Query2(oid);

            IAttributeDefinition descendantsAttribute;
            // The attribute read depends on the asset type. Epics and themes use their own
            // me-and-down hierarchy attributes. Strategic themes and categories go through their
            // Epics relation to reach every epic below those epics.
            switch (oid.AssetType.Token)
            {
                case "Epic":
                    descendantsAttribute = oid.AssetType.GetAttributeDefinition("SubsMeAndDown:Epic");
                    break;
                case "Theme":
                    descendantsAttribute = oid.AssetType.GetAttributeDefinition("ChildrenMeAndDown:Theme");
                    break;
                case "StrategicTheme":
                    descendantsAttribute = oid.AssetType.GetAttributeDefinition("Epics.SubsMeAndDown:Epic");
                    break;
                case "EpicCategory":
                    descendantsAttribute = oid.AssetType.GetAttributeDefinition("Epics.SubsMeAndDown:Epic");
                    break;
                default:
                    return null;
            }

            query.Selection.Add(descendantsAttribute);
            var result = services.Retrieve(query);
            // Reads the first returned asset, so the oid has to match an existing asset for the
            // query to return a row.
            return new OidCollection(result.Assets[0].GetAttributeValues(descendantsAttribute));
        }
    }
}
