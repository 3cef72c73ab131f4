/*
 * Keeps the catalogue of panels a team room may show and, for each room, which panels are switched
 * on or off. GetPanelDefinitions builds localized definitions on every call. Kanban rooms get the
 * dependency board, while other rooms get the iteration planning and member planning boards, plus
 * member capacity when capacity tracking is on. Per-room flags are kept in a global config store
 * under one fixed key with the room as the sub-key, and the default map is used when nothing is
 * stored. Install and Uninstall normalize and check the panel type, then load the room's map, set
 * one flag and store the whole map back. Uninstall also rejects panels that are not removable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.DocumentStorage;
using ElviRa.Web.Controllers.FilterAttributes;
using ElviRa.Web.Models.TeamRoom;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class TeamRoomPanelRepository : ITeamRoomPanelRepository
    {
        /// <summary>
        /// Shared store key for every room's panel map; the room string is the second part of the
        /// key.
        /// </summary>
        private const String TeamRoomPanelInstances = "TeamRoomPanelInstances";

        /// <summary>
        /// Default flags returned when a room has no stored map. Panel types missing from it, such
        /// as Goals or Calendar, have no entry until they are installed.
        /// </summary>
        private Dictionary<string, Boolean> initialInstances = new Dictionary<string, bool>()
        {
            { TeamRoomPanelType.Backlog.ToString(), true },
            { TeamRoomPanelType.IterationPlanningBoard.ToString(), true },
            { TeamRoomPanelType.Storyboard.ToString(), true },
            { TeamRoomPanelType.Taskboard.ToString(), true },
            { TeamRoomPanelType.Testboard.ToString(), true },
            { TeamRoomPanelType.ListView.ToString(), true },
            { TeamRoomPanelType.Closed.ToString(), true } ,
            { TeamRoomPanelType.Conversations.ToString(), true },
            { TeamRoomPanelType.ActivityStream.ToString(), true },
            { TeamRoomPanelType.Estimably.ToString(), true },
            { TeamRoomPanelType.Scorecard.ToString(), true },
            { TeamRoomPanelType.DependencyBoard.ToString(), true },
        };

        private readonly ILocalizer _localizer;
        private readonly IConfigRepository ConfigRepository;
        private readonly ITeamRoomService _teamRoomService;

        public TeamRoomPanelRepository(IConfigRepository configRepository, ILocalizer localizer, ITeamRoomService teamRoomService)
        {
            _localizer = localizer;
            ConfigRepository = configRepository;
            _teamRoomService = teamRoomService;
        }

        /// <summary>
        /// Backlog and Storyboard are the only non-removable panels, and Uninstall relies on their
        /// IsRemovable flag to refuse them. The list depends on the room type through IsKanban, and
        /// both validators below call this method again.
        /// </summary>
        public IEnumerable<TeamRoomPanelDefinition> GetPanelDefinitions()
        {
            var panelDefs = new List<TeamRoomPanelDefinition>();

            panelDefs.Add(new TeamRoomPanelDefinition()
            {
                Type = TeamRoomPanelType.Backlog.ToString(),
                Name = _localizer.Resolve("TeamRoom'Tab'Backlog"),
                Description = _localizer.Resolve("TeamRoom'Configure'Panels'Backlog'Description"),
                IconName = "product",
                IsRemovable = false
            });

            panelDefs.Add(new TeamRoomPanelDefinition()
            {
                Type = TeamRoomPanelType.Storyboard.ToString(),
                Name = _localizer.Resolve("TeamRoom'Tab'Storyboard"),
                Description = _localizer.Resolve("TeamRoom'Configure'Panels'Storyboard'Description"),
                IconName = "story",
                IsRemovable = false
            });

            panelDefs.Add(new TeamRoomPanelDefinition()
            {
                Type = TeamRoomPanelType.Taskboard.ToString(),
                Name = _localizer.Resolve("TeamRoom'Tab'TaskBoard"),
                Description = _localizer.Resolve("TeamRoom'Configure'Panels'TaskBoard'Description"),
                IconName = "gear-icon",
                IsRemovable = true
            });
            
            panelDefs.Add(new TeamRoomPanelDefinition()
            {
                Type = TeamRoomPanelType.Testboard.ToString(),
                Name = _localizer.Resolve("TeamRoom'Tab'TestBoard"),
                Description = _localizer.Resolve("TeamRoom'Configure'Panels'TestBoard'Description"),
                IconName = "test",
                IsRemovable = true
            });

            panelDefs.Add(new TeamRoomPanelDefinition()
            {
                Type = TeamRoomPanelType.ListView.ToString(),
                Name = _localizer.Resolve("TeamRoom'Tab'ListView"),
                Description = _localizer.Resolve("TeamRoom'Configure'Panels'ListView'Description"),
                IconName = "list-types",
                IsRemovable = true
            });

            panelDefs.Add(new TeamRoomPanelDefinition()
            {
                Type = TeamRoomPanelType.Closed.ToString(),
                Name = _localizer.Resolve("TeamRoom'Tab'Done"),
                Description = _localizer.Resolve("TeamRoom'Configure'Panels'Closed'Description"),
                IconName = "hide",
                IsRemovable = true
            });

            panelDefs.Add(new TeamRoomPanelDefinition()
            {
                Type = TeamRoomPanelType.Conversations.ToString(),
                Name = _localizer.Resolve("TeamRoom'Tab'Conversations"),
                Description = _localizer.Resolve("TeamRoom'Configure'Panels'Conversations'Description"),
                IconName = "conversations",
                IsRemovable = true
            });
            panelDefs.Add(new TeamRoomPanelDefinition()
            {
                Type = TeamRoomPanelType.ActivityStream.ToString(),
                Name = _localizer.Resolve("TeamRoom'Tab'ActivityStream"),
                Description = _localizer.Resolve("TeamRoom'Configure'Panels'ActivityStream'Description"),
                IconName = "test",
                IsRemovable = true
            });

            panelDefs.Add(new TeamRoomPanelDefinition()
            {
                Type = TeamRoomPanelType.Estimably.ToString(),
                Name = _localizer.Resolve("TeamRoom'Tab'Estimably"),
                Description = _localizer.Resolve("TeamRoom'Configure'Panels'Estimably'Description"),
                IconName = "pencil",
                IsRemovable = true
            });

            panelDefs.Add(new TeamRoomPanelDefinition()
            {
                Type = TeamRoomPanelType.Scorecard.ToString(),
                Name = _localizer.Resolve("TeamRoom'Tab'Scorecard"),
                Description = _localizer.Resolve("TeamRoom'Configure'Panels'Scorecard'Description"),
                IconName = "detail-planning",
                IsRemovable = true
            });

            panelDefs.Add(new TeamRoomPanelDefinition()
            {
                Type = TeamRoomPanelType.Goals.ToString(),
                Name = _localizer.Resolve("TeamRoom'Tab'Goals"),
                Description = _localizer.Resolve("TeamRoom'Configure'Panels'Goals'Description"),
                IconName = "target",
                IsRemovable = true
            });

            panelDefs.Add(new TeamRoomPanelDefinition()
            {
                Type = TeamRoomPanelType.Issues.ToString(),
                Name = _localizer.Resolve("TeamRoom'Tab'Issues"),
                Description = _localizer.Resolve("TeamRoom'Configure'Panels'Issues'Description"),
                IconName = "issue",
                IsRemovable = true
            });

            panelDefs.Add(new TeamRoomPanelDefinition()
            {
                Type = TeamRoomPanelType.Retrospectives.ToString(),
                Name = _localizer.Resolve("TeamRoom'Tab'Retrospectives"),
                Description = _localizer.Resolve("TeamRoom'Configure'Panels'Retrospectives'Description"),
                IconName = "history-icon",
                IsRemovable = true
            });

            panelDefs.Add(new TeamRoomPanelDefinition()
            {
                Type = TeamRoomPanelType.CloseIteration.ToString(),
                Name = _localizer.Resolve("TeamRoom'Tab'CloseIteration"),
                Description = _localizer.Resolve("TeamRoom'Configure'Panels'CloseIteration'Description"),
                IconName = "locked",
                IsRemovable = true
            });

            panelDefs.Add(new TeamRoomPanelDefinition()
            {
                Type = TeamRoomPanelType.Calendar.ToString(),
                Name = _localizer.Resolve("TeamRoom'Tab'Calendar"),
                Description = _localizer.Resolve("TeamRoom'Configure'Panels'Calendar'Description"),
                IconName = "calendar",
                IsRemovable = true
            });

            // Kanban rooms get only the dependency board, and other rooms get the planning boards
            // instead, so the compatibility check rejects the other kind's panels.
            if (_teamRoomService.IsKanban)
            {
                panelDefs.Add(new TeamRoomPanelDefinition()
                {
                    Type = TeamRoomPanelType.DependencyBoard.ToString(),
                    Name = _localizer.Resolve("TeamRoom'Tab'DependencyBoard"),
                    Description = _localizer.Resolve("TeamRoom'Configure'Panels'DependencyBoard'Description"),
                    IconName = "program-board-icon",
                    IsRemovable = true
                });
            } else
            {
                panelDefs.Add(new TeamRoomPanelDefinition()
                {
                    Type = TeamRoomPanelType.IterationPlanningBoard.ToString(),
                    Name = _localizer.Resolve("TeamRoom'Tab'IterationPlanningBoard"),
                    Description = _localizer.Resolve("TeamRoom'Configure'Panels'IterationPlanningBoard'Description"),
                    IconName = "program-board-icon",
                    IsRemovable = true
                });

                panelDefs.Add(new TeamRoomPanelDefinition()
                {
                    Type = TeamRoomPanelType.MemberPlanning.ToString(),
                    Name = _localizer.Resolve("TeamRoom'Tab'MemberPlanning"),
                    Description = _localizer.Resolve("TeamRoom'Configure'Panels'MemberPlanning'Description"),
                    IconName = "member",
                    IsRemovable = true
                });

                // Member capacity is offered only to non-kanban rooms with capacity tracking
                // turned on.
                if (Global.CapacityTracking)
                {
                    panelDefs.Add(new TeamRoomPanelDefinition()
                    {
                        Type = TeamRoomPanelType.MemberCapacity.ToString(),
                        Name = _localizer.Resolve("TeamRoom'Tab'MemberCapacity"),
                        Description = _localizer.Resolve("TeamRoom'Configure'Panels'MemberCapacity'Description"),
                        IconName = "forecast",
                        IsRemovable = true
                    });
                }
            }

            return panelDefs;
        }

        /// <summary>
        /// Falls back to the default map when the store has nothing for this room.
        /// </summary>
        public IDictionary<string, bool> GetPanelInstancesByRoom(string roomContext)
        {
            return ConfigRepository.RetrieveGlobal<IDictionary<string, bool>>(TeamRoomPanelInstances, roomContext) ?? initialInstances;
        }

        [RequiresRightForRoom("EditRoom")]
        public void Install(string roomOid, string type)
        {
            // Normalizes the type to its enum name, so "taskboard" becomes "Taskboard" and matches
            // the stored keys and definition Types.
            string panel = GetPanelType(type);
            // The check runs after normalization because definitions are compared by exact string.
            ValidatePanelCompatibilityForRoomType(panel);

            var instances = GetPanelInstancesByRoom(roomOid);

            // The indexer adds or overwrites the flag, so installing a panel that is already on
            // just writes true again.
            instances[panel] = true;
            // The whole map is written back under the room key, not just the changed flag.
            StoreInstance(instances, roomOid);
        }

        private void StoreInstance(IDictionary<string, bool> instances, string key)
        {
            ConfigRepository.StoreGlobal(TeamRoomPanelInstances, key, instances);
        }

        [RequiresRightForRoom("EditRoom")]
        public void Uninstall(string roomOid, string type)
        {
            string panel = GetPanelType(type);
            ValidatePanelCompatibilityForRoomType(panel);
            // Runs after the compatibility check, which guarantees that the First call inside it
            // finds a definition.
            ValidatePanelRemovability(panel);

            var instances = GetPanelInstancesByRoom(roomOid);

            // The flag is set to false rather than removed, so the room keeps an explicit off
            // entry.
            instances[panel] = false;
            StoreInstance(instances, roomOid);
        }

        private string GetPanelType(string type)
        {
            TeamRoomPanelType panelType;
            // Parsing ignores case. A numeric string also parses; a number with no named member
            // comes back as digits, for example "999", and the compatibility check then rejects
            // it.
            if (!Enum.TryParse<TeamRoomPanelType>(type, true, out panelType))
            {
                throw new DataException(_localizer.Resolve("Exception'TeamRoom'Configure'InvalidPanelType"));
            }

            return panelType.ToString();
        }

        private void ValidatePanelCompatibilityForRoomType(string type)
        {
            var panelDefs = GetPanelDefinitions();
            // Only types offered for this room's kind pass, so DependencyBoard is rejected in a
            // non-kanban room.
            var isCorrectPanel = panelDefs.Any(p => p.Type == type);
            if (!isCorrectPanel)
            {
                throw new DataException(_localizer.Resolve("Exception'TeamRoom'Configure'InvalidPanelType"));
            }
        }

        private void ValidatePanelRemovability(string type)
        {
            var panelDef = GetPanelDefinitions().First(def => def.Type == type);
            if (!panelDef.IsRemovable)
            {
                // The message starts with the panel's localized name.
                throw new DataException(panelDef.Name + " " + _localizer.Resolve("Exception'TeamRoom'Configure'RemovePanel"));
            }
        }
    }
}
