/*
 * Plain data carriers for timeline data: an oid token and name pair, and a set of projects with
 * links sharing one end date.
 */
namespace ElviRa.Web.DomainServices.Timeline
{
    public class Swagless
    {
        public string OidToken { get; set; }
        public string Name { get; set; }
    }
    public class ProjectNamesAndEndDate
    {
        /// <summary>
        /// The end date is held as text, not a DateTime.
        /// </summary>
        public string EndDate { get; set; }
        public ProjectInfo[] Projects { get; set; }
    }
    public class ProjectInfo
    {
        public string Name { get; set; }
        public string OidToken { get; set; }
        public string AssetLink { get; set; }
    }
}
