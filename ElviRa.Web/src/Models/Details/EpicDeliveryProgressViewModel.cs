/*
 * Describes an epic's delivery data: its child stories and defects as lists of PrimaryWorkitem,
 * each with a number, a name and an effective asset state.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details
{
    [AssetType(Constants.AssetType.Epic)]
    public class EpicDeliveryProgressViewModel : DTO
    {
        [Relation("Subs:Story", typeof(PrimaryWorkitem))]
        public IEnumerable<PrimaryWorkitem> Stories { get; set; }

        /// <summary>
        /// Same item shape as Stories; only the type suffix on the Subs relation changes, from
        /// Story to Defect.
        /// </summary>
        [Relation("Subs:Defect", typeof(PrimaryWorkitem))]
        public IEnumerable<PrimaryWorkitem> Defects { get; set; }
    }

    public class PrimaryWorkitem : DTO
    {
        [AttributeDefinition("Number")]
        public string Number { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("EffectiveAssetState")]
        public string EffectiveAssetState { get; set; }
    }
}
