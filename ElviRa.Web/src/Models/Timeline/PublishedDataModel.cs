/*
 * Column-mapped row with a payload GUID and a name.
 */
using System;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Timeline
{
    public class PublishedDataModel
    {
        /// <summary>
        /// The property name differs, so the column is named "Payload" explicitly.
        /// </summary>
        [Column("Payload")]
        public Guid PayLoadID { get; set; }
        
        [Column]
        public string Name { get; set; }
    }
}
