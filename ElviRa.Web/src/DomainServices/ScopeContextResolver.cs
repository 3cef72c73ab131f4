/*
 * Queries Scope assets for a perspective's project, program, schedule and team room. It adds the
 * Schedule attribute to the selection and sorts by Name, ascending. The perspective overload
 * converts each part to an Oid and always leaves closed projects out.
 */
using ElviRa.Meta;
using ElviRa.Web.Models;
using ElviRa.Web.Config;

namespace ElviRa.Web.DomainServices
{
    public class ScopeContextResolver : IScopeContextResolver
    {
        private readonly IMetaModel _metaModel;
        private readonly IRetrieveData _retriever;

        public ScopeContextResolver(IMetaModel metaModel, IRetrieveData retriever)
        {
            this._metaModel = metaModel;
            this._retriever = retriever;
        }

        /// <summary>
        /// Each argument that is not null adds one filter. Null arguments add nothing, so passing
        /// all nulls with showClosedProjects true filters on nothing.
        /// </summary>
        public AssetList QueryScopeContextAssets(Oid primaryScope, Oid program, Oid selectedSchedule, Oid teamRoom, bool showClosedProjects, bool isSingleLevel)
        {
            var scopeType = _metaModel.GetAssetType("Scope");
            Query2 query = new Query2(scopeType);
            query.Selection.Add(scopeType.GetAttributeDefinition("Schedule"));

            // Leaves out Scopes whose AssetState is Closed.
            if (!showClosedProjects)
            {
                query.Filter.Exclude(scopeType.GetAttributeDefinition("AssetState"),
                                     AssetState.Closed);
            }

            // The primary scope takes precedence: the team room is used only when no primary scope
            // is given, so passing both ignores the room.
            if (!primaryScope.IsNull)
            {
                // With isSingleLevel, only the Scope whose ID equals primaryScope matches;
                // otherwise the match is on its ParentMeAndUp attribute.
                query.Filter.Include(isSingleLevel ? scopeType.IDAttribute : scopeType.GetAttributeDefinition("ParentMeAndUp"),
                                     primaryScope);
            }
            else if (!teamRoom.IsNull)
            {
                query.Filter.Include(scopeType.GetAttributeDefinition("ParentMeAndUp.Rooms"), teamRoom);
            }

            if (!program.IsNull)
            {
                query.Filter.Include(scopeType.GetAttributeDefinition("ParentMeAndUp.ScopeLabels"), program);
            }

            if (!selectedSchedule.IsNull)
            {
                query.Filter.Include(scopeType.GetAttributeDefinition("Schedule"), selectedSchedule);
            }

            // MajorSort makes Name the leading sort key over any ordering already on the query.
            query.OrderBy = query.OrderBy.MajorSort(scopeType.GetAttributeDefinition("Name"), Order.Ascending);
            return _retriever.Retrieve(query).Assets;
        }

        public AssetList QueryScopeContextAssets(Perspective perspective, bool isSingleLevel)
        {
            return QueryScopeContextAssets
                (
                    perspective.Project.ToOid(),
                    perspective.Program.ToOid(),
                    perspective.Schedule.ToOid(),
                    perspective.Room.ToOid(),
                    false, // showClosedProjects
                    isSingleLevel
                );
        }
    }
}
