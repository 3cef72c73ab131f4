/*
 * Returns a grid's stored profile to defaults by nulling user values: page size, column layout and
 * per-column settings, sort settings, filter expander state, and the query's filter applicators,
 * walking any subqueries recursively.
 */
using ElviRa.Profile;
using ElviRa.Web.Filters;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Util
{
    public class GridProfileReset
    {
        public static void Execute(IProfile profile)
        {
            ResetMyFilterApplicators(profile);

            profile["Pager/PageSize"].Value = null;
            var columnsProfile = profile["NewLayout/Columns"];
            // Columns are reset twice: first for the list the user had, then, after the stored
            // list is cleared, for whatever list the profile reports in its place.
            ResetAllColumnsInProfile(columnsProfile);
            columnsProfile.Value = null;
            ResetAllColumnsInProfile(columnsProfile);

            profile["UserDefinedSort"].Value = null;
            profile["MajorSort"].Value = null;
            profile["SortOrder"].Value = null;
            profile["NewFilter/Expander/IsExpanded"].Value = null;
        }

        private static void ResetAllColumnsInProfile(IProfile columnsProfile)
        {
            var columnsList = new System.Collections.Specialized.StringList(columnsProfile.Value);
            foreach (var column in columnsList)
            {
                var columnProfile = columnsProfile[column];
                columnProfile.Value = null;
                columnProfile["Editable"].Value = null;
                columnProfile["Order"].Value = null;
            }
        }

        private static void ResetMyFilterApplicators(IProfile profile)
        {
            RecurseResetFilterApplicators(profile["Query"]);
        }

        private static void RecurseResetFilterApplicators(IProfile queryProfile)
        {
            queryProfile["OrderByToken"].Value = null;
            // The applicators are built from this query profile, so they are read and reset before
            // the FilterApplicators entries are cleared below.
            var applicators = GetCurrentFilterApplicators(queryProfile);
            foreach (var fa in applicators)
                fa.ResetResolver();

            var faProfile = queryProfile["FilterApplicators"];
            var resetButNot = new System.Collections.Specialized.StringList(faProfile.Value);
            foreach (var name in resetButNot)
                faProfile[name].Value = null;
            faProfile.Value = null;

            var subQueryProfile = queryProfile["SubQueries"];
            // Subqueries are only visited when the SubQueries node holds a value; each child goes
            // through the same reset.
            if (subQueryProfile.Value != null)
            {
                var subQueries = new ChildEnumeratingProfile(subQueryProfile);
                foreach (var subQuery in subQueries)
                {
                    RecurseResetFilterApplicators(subQuery);
                }
            }
        }

        private static FilterApplicatorCollection GetCurrentFilterApplicators(IProfile q)
        {
            return ElviRa.Web.QuerySettingsBuilder.QueryFilterApplicators(q.As<ElviRa.Web.Settings.IQuerySettings>());
        }
    }
}
