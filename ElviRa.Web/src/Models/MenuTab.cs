/*
 * A plain tab descriptor holding a label, a selected flag and a type string.
 */
namespace ElviRa.Web.Models
{
    public class MenuTab
    {
        public string Label { get; set; }
        public bool Selected { get; set; }
        public string Type { get; set; }
    }
}
