/*
 * Extends the room summary for team rooms with the team oid as a string, a plugin flag and the
 * project's begin date.
 */
using System;
using ElviRa.Web.Models.Room;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.TeamRoom
{
    public class TeamRoomSummaryViewModel : RoomSummaryViewModel
    {
        public string TeamOid { get; set; }

        public bool hasPlugins { get; set; }

        public DateTime ProjectBeginDate { get; set; }
    }
}
