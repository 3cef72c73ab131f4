using ElviRa.Web.Settings;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Filters
{
    public interface IQueryModifier
    {
        /// <summary>
        /// Called when the query is built to modify the query according to custom logic.
        /// </summary>
        void ModifyQuery(IQuery2 query);
        /// <summary>
        /// Initial filter values taken from the query settings; check ProvidesContextValues first.
        /// </summary>
        FilterInitialValuesProvider ProvideInitialValues(IQuerySettings querySettings);
        bool ProvidesContextValues();
    }
}
