/*
 * Holds a description and whether the user may customize.
 */
namespace ElviRa.Web.Models
{
    public class PolicyViewModel
    {
        public bool UserCanCustomize { get; set; }
        public string Description { get; set; }
    }
}
