/*
 * Describes an idea voter, deriving its token from ID, e.g. "IdeaUser:42".
 */
namespace ElviRa.Web.Models {
    public class IdeaVoter
    {
        public string ID { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }

        public string OidToken { get { return string.Format("IdeaUser:{0}", ID); } }
    }
}
