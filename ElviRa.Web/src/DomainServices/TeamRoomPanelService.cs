/*
 * Lists, installs and removes team room panels. Available panels are projected from the
 * repository's definitions. Installed panels are the available ones whose type maps to true in the
 * room's instance dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controllers;

namespace ElviRa.Web.DomainServices
{
    public class TeamRoomPanelModel
    {
        public string Type { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsRemovable { get; set; }
    }

    public class TeamRoomPanelApiService : ITeamRoomPanelApiService
    {
        private readonly ITeamRoomPanelRepository _panelRepository;
        private readonly Util.ILocalizer _localizer;

        public TeamRoomPanelApiService(ITeamRoomPanelRepository panelRepository, Util.ILocalizer localizer)
        {
            _panelRepository = panelRepository;
            _localizer = localizer;
        }

        public IEnumerable<TeamRoomPanelModel> GetAvailablePanels()
        {
            // The Select is deferred, so the models are built anew each time the result is
            // enumerated.
            return _panelRepository.GetPanelDefinitions().Select(panel => new TeamRoomPanelModel
            {
                Name = panel.Name,
                Type = panel.Type,
                Description = panel.Description,
                IsRemovable = panel.IsRemovable
            });
        }

        public IEnumerable<TeamRoomPanelModel> GetInstalledPanels(string roomToken)
        {
            var panelInstances = _panelRepository.GetPanelInstancesByRoom(roomToken);
            var availablePanels = GetAvailablePanels();
            // A type that is missing from the dictionary, or that maps to false, counts as not
            // installed.
            var activePanels = availablePanels.Where(panel => panelInstances.ContainsKey(panel.Type) && panelInstances[panel.Type]);

            return activePanels;
        }

        public TeamRoomPanelModel Install(string roomToken, string panelType)
        {
            _panelRepository.Install(roomToken, panelType);

            // Re-reads the room's installed panels and matches the type ignoring case. The result
            // is null if no installed panel matches, and SingleOrDefault throws if more than one
            // does.
            return GetInstalledPanels(roomToken).SingleOrDefault(p => p.Type.EqualsIgnoringCase(panelType));
        }

        public void Uninstall(string roomToken, string panelType)
        {
            _panelRepository.Uninstall(roomToken, panelType);
        }
    }
}
