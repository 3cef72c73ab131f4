/*
 * Extends the external action asset shape with more attributes, each bound by AttributeDefinition
 * to a named attribute. The two list-valued properties map to IList<string>, while the
 * single-valued Number, Priority, Scope, Status and Super also carry the Oid marker.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class BaseCommonAttributesDTO : BaseExternalActionAssetDTO
    {
        /// <summary>
        /// Unlike the Oid-marked properties, this list and Owners have no Oid marker.
        /// </summary>
        [AttributeDefinition("BlockingIssues")]
        public IList<string> BlockingIssues { get; set; }

        [Oid]
        [AttributeDefinition("Number")]
        public string Number { get; set; }     
        
        [AttributeDefinition("Owners")]
        public IList<string> Owners { get; set; }     
        
        [Oid]
        [AttributeDefinition("Priority")]
        public string Priority { get; set; }              
        
        [Oid]
        [AttributeDefinition("Scope")]
        public string Scope { get; set; }
        
        [Oid]
        [AttributeDefinition("Status")]
        public string Status { get; set; }    
        
        [Oid]
        [AttributeDefinition("Super")]
        public string Super { get; set; }
    }
}
