/*
 * Maps an Epic's order, planned dates, requester, risk, swag and value on top of the common
 * work-item attributes. Dates and numbers are nullable so unset fields stay empty, and Category is
 * an Oid-marked reference.
 */
using System;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class Epic : BaseCommonAttributesDTO
    {
        [AttributeDefinition("Order")]
        public string Order { get; set; }

        [AttributeDefinition("PlannedEnd")]
        public DateTime? PlannedEnd { get; set; }

        [AttributeDefinition("PlannedStart")]
        public DateTime? PlannedStart { get; set; }

        [AttributeDefinition("RequestedBy")]
        public string RequestedBy { get; set; }

        [AttributeDefinition("Risk")]
        public double? Risk { get; set; }

        [AttributeDefinition("Swag")]
        public double? Swag { get; set; }

        [AttributeDefinition("Value")]
        public double? Value { get; set; }

        [Oid, AttributeDefinition("Category")]
        public string Category { get; set; }
    }
}
