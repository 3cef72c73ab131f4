/*
 * Abstract base for mention records. It maps the name, inactive and deleted attributes shared by
 * its subclasses.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    public abstract class Mention : DTO
    {
        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("IsInactive")]
        public bool IsInactive { get; set; }

        [AttributeDefinition("IsDeleted")]
        public bool IsDeleted { get; set; }
    }
}
