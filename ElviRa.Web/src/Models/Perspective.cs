/*
 * Holds the project, program, schedule and room tokens that make up a viewing perspective; one
 * constructor fills them from a room.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models
{
    public class Perspective
    {
        public Perspective() { }

        /// <summary>
        /// Room receives the room's own OidToken; the other three are copied from the same-named
        /// room fields.
        /// </summary>
        public Perspective(RoomDTO roomDto)
        {
            Project = roomDto.Project;
            Program = roomDto.Program;
            Schedule = roomDto.Schedule;
            Room = roomDto.OidToken;
        }
        
        public string Project { get; set; }
        public string Program { get; set; }
        public string Schedule { get; set; }
        public string Room { get; set; }
    }
}
