/*
 * Maps a Room asset for client-side editing; attributes marked IsWriteable can be written back,
 * while the others are read to derive display values. The project begin date, the open team and
 * Href are computed on each read.
 */
using System;
using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Framework;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models {
    [TrackDirtyOnClient]
    [AssetType("Room")]
    public class RoomDTO : DTO {
        [Oid]
        public Oid Oid { get; set; }

        /// <summary>
        /// Throws if Oid was never set.
        /// </summary>
        public string ID => Oid.Key.ToString();

        [AttributeDefinition("Name", IsWriteable = true)]
        public string Name { get; set; }

        [AttributeDefinition(IsWriteable = true)]
        public string Description { get; set; }

        [AttributeDefinition("Scope", IsWriteable = true)]
        public string Project { get; set; }

        [AttributeDefinition("Scope.BeginDate")]
        public DateTime? QuasiProjectBeginDate { get; set; }

        /// <summary>
        /// A missing scope begin date becomes DateTime.MinValue rather than null.
        /// </summary>
        public DateTime ProjectBeginDate => QuasiProjectBeginDate.GetValueOrDefault();

        [AttributeDefinition("ScopeLabel", IsWriteable = true)]
        public string Program { get; set; }

        [AttributeDefinition("ValueStream", IsWriteable = true)]
        public string ValueStream { get; set; }

        [AttributeDefinition("Schedule", IsWriteable = true)]
        public string Schedule { get; set; }

        [AttributeDefinition("StrategicTheme", IsWriteable = true)]
        public string StrategicTheme { get; set; }

        [AttributeDefinition("Mascot")]
        public string MascotOid { get; set; }

        [AttributeDefinition("Participants.IsSelf.@Or")]
        public bool IsParticipant { get; set; }

        [AttributeDefinition("Team", IsWriteable = true)]
        public string Team { get; set; }

        [AttributeDefinition("Team.IsInactive")]
        public bool? IsInactive { get; set; }

        [AttributeDefinition("IsKanban", IsWriteable = true)]
        public bool IsKanban { get; set; }

        [AttributeDefinition("FilterByTeam", IsWriteable = true)]
        public bool FilterByTeam { get; set; }

        [AttributeDefinition("DefaultScope", IsWriteable = true)]
        public string DefaultScope { get; set; }

        [AttributeDefinition("DefaultScope.IsClosed")]
        public bool? IsDefaultScopeClosed { get; set; }

        [AttributeDefinition("DefaultCustomer", IsWriteable = true)]
        public string DefaultCustomer { get; set; }

        [AttributeDefinition("ShowReportByWorkItemCount", IsWriteable = true)]
        public bool ShowReportByWorkItemCount { get; set; }

        /// <summary>
        /// A null IsInactive counts as not open, the same as an inactive team.
        /// </summary>
        private bool TeamIsOpen => IsInactive.HasValue && !IsInactive.GetValueOrDefault();

        /// <summary>
        /// Gives Team only when IsInactive is false. When it is true or null, this gives the null
        /// oid token instead of null.
        /// </summary>
        public string TeamThatIsNotClosed => TeamIsOpen ? Team : Oid.Null.Token;

        [JsonProperty("href")]
        public string Href => Locator.Resolve<IUrlResolver>().Conversations(OidToken);
    }
}
