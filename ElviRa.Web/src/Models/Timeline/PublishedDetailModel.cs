/*
 * Text fields describing one published item.
 */
namespace ElviRa.Web.Models.Timeline
{
    public class PublishedDetailModel
    {
        public string Description { get; set; }
        public string PublishDate { get; set; }
        public string Type { get; set; }
    }
}
