/*
 * Maps a ChangeSet asset onto a DTO, with its Oid, the work items it covers, its read-only flag
 * and its reference.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;
using System.Collections.Generic;

namespace ElviRa.Web.Models
{
    [AssetType("ChangeSet")]
    public class ChangeSet : DTO
    {
        [Oid]
        public Oid Oid { get; set; }

        /// <summary>
        /// Of the mapped attributes, only PrimaryWorkitems is marked writeable.
        /// </summary>
        [AttributeDefinition("PrimaryWorkitems", IsWriteable = true)]
        public IEnumerable<string> PrimaryWorkitems { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [AttributeDefinition("Reference")]
        public string Reference { get; set; }
    }
}
