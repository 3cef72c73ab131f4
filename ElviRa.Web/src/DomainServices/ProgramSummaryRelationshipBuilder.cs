/*
 * Builds the program relation summary, which has a single Projects entry. Its count comes from a
 * ProgramCounts record read by oid token, including deleted records, and its visibility comes from
 * ScopeLabel.Scopes checked in Ambit.Global.
 */
using JetBrains.Annotations;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class ProgramSummaryRelationshipBuilder
    {
        private readonly IDatabase _database;

        public ProgramSummaryRelationshipBuilder(IDatabase database)
        {
            _database = database;
        }

        [NotNull]
        public ProgramRelationsViewModel Create([NotNull] string oidToken)
        {
            var counts = ProgramRelationCounts(oidToken);
            return new ProgramRelationsViewModel
                {
                    Projects = new RelationViewModel
                    {
                        Name = "Projects",
                        Label = "AttributeDefinition'Scopes'ScopeLabel",
                        GridProfilePath = "/Widgets/Lists/Details/ScopeLabelScopesList/ScopeLabelScopes",
                        IsVisible = Helper.ToAttributeDefinition("ScopeLabel.Scopes").IsVisible(Ambit.Global),
                        Count = counts.ProjectsCount
                    }
                };
        }

        /// <summary>
        /// Internal, so other code in the same assembly can read the counts directly; deleted
        /// records are included.
        /// </summary>
        internal ProgramCounts ProgramRelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<ProgramCounts>(oidToken);
        }
    }
}
