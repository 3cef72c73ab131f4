/*
 * Maps a Scope's OID, name and date range. BeginDate is a plain DateTime while EndDate is
 * nullable, so an open-ended scope fits.
 */
using System;
using ElviRa.Retrieval;

namespace ElviRa.Web.DomainServices.DependencyBoard
{
    [AssetType("Scope")]
    public class ScopeModel
    {
        [Oid] 
        public Oid Oid { get; set; }

        [AttributeDefinition("Name")] 
        public string Name { get; set; }

        [AttributeDefinition("BeginDate")] 
        public DateTime BeginDate { get; set; }

        [AttributeDefinition("EndDate")] 
        public DateTime? EndDate { get; set; }
    }
}
