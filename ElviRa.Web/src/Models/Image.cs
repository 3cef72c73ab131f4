/*
 * Image asset DTO carrying only its Oid, which the constructor sets to Oid.Null rather than
 * leaving it null.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    [AssetType("Image")]
    public class Image : DTO
    {
        public Image()
        {
            Oid = Oid.Null;
        }

        [Oid]
        public Oid Oid { get; set; }
    }
}
