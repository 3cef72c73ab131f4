/*
 * Maps a Schedule asset's OID with its timebox length and gap, exposed as sprint length and gap.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.LandingPage
{
    [AssetType("Schedule")]
    public class ScheduleData
    {
        [Oid]
        public Oid Oid { get; set; }

        [AttributeDefinition("TimeboxLength")]
        public Duration SprintLength { get; set; }

        [AttributeDefinition("TimeboxGap")]
        public Duration SprintGap { get; set; }
    }
}
